/*
 * Completes the same level three times through pocket.onLevelCompleted and checks the local
 * leaderboards and the end screen after each run. The completion object carries the score
 * submission plus actions that show world and gallery unlocks and the star, rainbow and score
 * display. Two of those actions read the submission. The local function Top reads the best score
 * on each named board.
 */
using System;

using Xunit;

using UnityEngine;

using Colours = ColourSequence.Colours;

public class EndOfLevelTests : PlayfieldTest
{
    [Fact]
    public void SubmittingRaisesTheBoardsOnlyByTheImprovement()
    {
        Level("world1_level2", 3, new[] { Colours.Green, Colours.Blue, Colours.Purple });
        NMLocalLeaderboard local = (NMLocalLeaderboard)NMLeaderboardLookup.Instance["local"];
        LevelStorage.Instance.unlockAllLevels = false;
        // A single gallery unlock needing one rainbow.
        Make("gallery").AddComponent<GalleryRegistry>().unlocks = new[] { new GalleryRegistry.Unlock { rainbows = 1 } };
        GameObject end = Make("level_completed");
        SubmitScoreAction submit = end.AddComponent<SubmitScoreAction>();
        ActivateIfWorldUnlockedAction world = end.AddComponent<ActivateIfWorldUnlockedAction>();
        world.worldIcons = new[] { Build("world1"), Build("world2") };
        world.container = Build("unlocked");
        ActivateIfGalleryUnlockedAction gallery = end.AddComponent<ActivateIfGalleryUnlockedAction>();
        gallery.galleryIcon = Build("gallery_icon");
        world.submitScores = gallery.submitScores = submit;
        SyncTextWithRatingAction text = end.AddComponent<SyncTextWithRatingAction>();
        GameObject[] stars = text.achievedStars = new[] { Build("star"), Build("star"), Build("star") };
        text.unachievedStars = new[] { Build("no_star") };
        text.achievedRainbow = Build("rainbow");
        text.unachievedRainbow = Build("no_rainbow");
        text.score = Numbers(Build("score"));
        NMManualInvoker completed = pocket.onLevelCompleted = Invoker<NMManualInvoker>(end);
        Play();
        // InstantQuery with a count of 1 returns the best entry, and [0].score is its score.
        int[] Top(params string[] boards) => Array.ConvertAll(boards, board => local.InstantQuery(board, 1)[0].score);

        Hit(pegs[0]);
        Hit(pegs[1]);
        completed.Invoke();
        // Two pegs earn no star yet, so total_stars stays 0.
        Assert.Equal(new[] { 360, 360, 0, 360 }, Top("world1_level2", "world1", "total_stars", "global"));
        Assert.False(gallery.galleryIcon.active || stars[0].active || text.achievedRainbow.active);
        Assert.Equal(60, text.score.Number);

        Hit(pegs[2]);
        Host.Frame();
        completed.Invoke();
        // Boards rise only by the gain: total_stars and total_rainbows read 1 after this second
        // run.
        Assert.Equal(new[] { 670, 1, 1, 1, 1, 670 }, Top("world1", "world1_stars", "total_stars", "world1_rainbows", "total_rainbows", "global"));
        Assert.True(gallery.galleryIcon.active && text.achievedRainbow.active && text.unachievedStars[0].active);
        Assert.True(stars[0].active && !stars[1].active && !world.container.active);

        for (int i = 0; i < 6; i++)
        {
            Hit(pegs[i % 3]);
        }
        Host.Frames(90);
        Assert.True(world.worldIcons[1].active && world.container.active && !world.worldIcons[0].active && stars[2].active);
        // Completing again does not reopen the container hidden here.
        world.container.active = false;
        completed.Invoke();
        Assert.False(world.container.active);
        // total_stars becomes 3, not 1 + 3, and total_rainbows stays at 1.
        Assert.Equal(new[] { 2000, 3, 3, 1, 1, 2000 }, Top("world1", "world1_stars", "total_stars", "total_rainbows", "total_perfect_levels", "global"));
        LevelStorage.Stars stored = LevelStorage.Instance.Query("world1_level2");
        Assert.Equal(new object[] { 3, true, 2000 }, new object[] { stored.rating, stored.bonus, stored.score });
    }
}
