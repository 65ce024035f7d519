/*
 * Exercises the leaderboard components inside a scene. A lookup on a parent object gathers its
 * child boards, and scores submitted through it reach the local board. A HUD action then reads
 * that board's best score into a number display. The second test drives two local boards with
 * opposite sort orders and a cap of three. It then builds a fresh board with the same storage key
 * and reads back the scores, ids and metadata saved by the first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Xunit;

using UnityEngine;

using CALTATRO;

public class LeaderboardTests : SceneTest
{
    // The board's inspector settings (private serialized fields in the scene).
    static NMLocalLeaderboard Board(Transform parent, string name, NMLocalLeaderboard.SortOrder sort, int maxEntries)
    {
        NMLocalLeaderboard board = Build(name, parent).AddComponent<NMLocalLeaderboard>();
        // The key follows the sort order, so "highest" and the later reloaded board both use
        // "scores_Descending" while "fastest" uses "scores_Ascending"; the reload check depends on
        // that match.
        board.storage.key = "scores_" + sort;
        board.storage.defaultValue = "{}";
        // sort and maxEntries are private, so they are set by reflection; if either field were
        // renamed, GetField would return null and SetValue would throw NullReferenceException.
        typeof(NMLocalLeaderboard).GetField("sort", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(board, sort);
        typeof(NMLocalLeaderboard).GetField("maxEntries", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(board, maxEntries);
        return board;
    }

    static int[] Scores(NMLocalLeaderboard board, string level, int entries)
    {
        // Projects the returned entries to bare scores so whole arrays can be compared.
        return board.InstantQuery(level, entries).Select(s => s.score).ToArray();
    }

    [Fact]
    public void ScoresGoToTheValidBoardsAndTheTopOneIsShown()
    {
        GameObject boards = Build("leaderboards");
        NMLocalLeaderboard local = Board(boards.transform, "local", NMLocalLeaderboard.SortOrder.Descending, 10);
        TextAsset mapping = Text("boards", "{\"world1_level1\":\"aurora.w1l1\"}");
        Build("gamecenter", boards.transform).AddComponent<NMGameCenterLeaderboard>().nameMapping = mapping;
        Build("gree", boards.transform).AddComponent<NMGreeLeaderboard>().nameMapping = mapping;
        NMLeaderboardLookup lookup = boards.AddComponent<NMLeaderboardLookup>();
        lookup.Reset();

        GameObject hud = Build("hud");
        MultiColouredNumbers best = Build("best", hud.transform).AddComponent<MultiColouredNumbers>();
        NMManualInvoker show = hud.AddComponent<NMManualInvoker>();
        NumberFromLeaderboardAction fromBoard = hud.AddComponent<NumberFromLeaderboardAction>();
        fromBoard.Reset();
        fromBoard.number = best;
        fromBoard.leaderboard = "world1_level1";

        boards.SetActiveRecursively(true);
        hud.active = true;
        Host.Frame();
        // All three child boards are collected, but only the local one is reachable by name;
        // asking for either of the other two throws KeyNotFoundException.
        Assert.Equal(3, lookup.allBoards.Length);
        Assert.Same(local, lookup["local"]);
        Assert.Throws<KeyNotFoundException>(() => lookup["gamecenter"]);
        Assert.Throws<KeyNotFoundException>(() => lookup["gree"]);

        // Submitted as 80 then 140; the descending board puts 140 first, and that is the number
        // the display shows.
        lookup.Submit("world1_level1", new Score { score = 80 });
        lookup.Submit("world1_level1", new Score { score = 140 });
        show.Invoke();
        Assert.Equal(140, best.Number);

        // A level with no entries shows 0.
        fromBoard.leaderboard = "world1_level2";
        show.Invoke();
        Assert.Equal(0, best.Number);
    }

    [Fact]
    public void LocalBoardsSortCapAndReload()
    {
        GameObject boards = Build("leaderboards");
        NMLocalLeaderboard highest = Board(boards.transform, "highest", NMLocalLeaderboard.SortOrder.Descending, 3);
        NMLocalLeaderboard fastest = Board(boards.transform, "fastest", NMLocalLeaderboard.SortOrder.Ascending, 3);
        boards.SetActiveRecursively(true);
        Host.Frame();

        foreach (int score in new[] { 50, 90, 10, 70 })
        {
            Score entry = new Score { score = score, id = "p" + score };
            entry.metadata["name"] = "Ann";
            highest.Submit("world1_level1", entry);
            fastest.Submit("world1_level1", entry);
        }
        // Four scores against a cap of three: descending keeps 90, 70, 50 and drops 10, while
        // ascending keeps 10, 50, 70 and drops 90.
        Assert.Equal(new[] { 90, 70, 50 }, Scores(highest, "world1_level1", 10));
        Assert.Equal(new[] { 10, 50, 70 }, Scores(fastest, "world1_level1", 10));
        // The entries argument trims the result to the top two.
        Assert.Equal(new[] { 90, 70 }, Scores(highest, "world1_level1", 2));
        Assert.Empty(Scores(highest, "world1_level2", 10));

        GameObject again = Build("again");
        // Same name and sort as "highest" but on a new parent, so it shares the storage key and
        // loads what was saved.
        NMLocalLeaderboard reloaded = Board(again.transform, "highest", NMLocalLeaderboard.SortOrder.Descending, 3);
        again.SetActiveRecursively(true);
        Host.Frame();
        Assert.Equal(new[] { 90, 70, 50 }, Scores(reloaded, "world1_level1", 10));
        Score top = reloaded.InstantQuery("world1_level1", 1)[0];
        Assert.Equal("p90", top.id);
        Assert.Equal("Ann", top.metadata["name"]);
    }
}
