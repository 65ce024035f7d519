/*
 * Checks the level data that CurrentLevel exposes. After Boot, the world and level lookups return
 * the game's names, level lists, thresholds and bonuses. The FromFile parsers fill defaults and
 * cap the level list, and Rating counts the thresholds a score strictly exceeds.
 */
using Xunit;

using UnityEngine;

public class LevelDataTests : SceneTest
{
    [Fact]
    public void CurrentLevelReadsTheWorldsAndLevelsOfTheGame()
    {
        Boot();
        CurrentLevel current = CurrentLevel.Instance;
        // The world and the level are set independently, world2 alongside a world1 level, and each
        // lookup reads only its own.
        current.World = "world2";
        current.Level = "world1_level2";

        CurrentLevel.WorldInfo world = current.LookupWorldInfo(current.World);
        Assert.Equal("world2_name", world.nameKey);
        Assert.Equal(new[] { "world2_level1", "world2_level2" }, world.levels.ToArray());
        Assert.True(world.starsToUnlock > 0);

        CurrentLevel.LevelInfo level = current.CurrentLevelInfo;
        Assert.Equal("world1_level2_name", level.nameKey);
        Assert.Equal(new[] { 30, 80, 150 }, level.scoreThesholds);
        Assert.Equal(AvailableBonuses.Names.ChainSuperShot, level.bonus);
        Assert.Equal(50, level.bonusPoints);
        // An unknown level gives null rather than throwing.
        Assert.Null(current.LookupLevelInfo("no_such_level"));
    }

    [Fact]
    public void MissingFieldsTakeTheirDefaultsAndLevelsAreCapped()
    {
        string levels = "[\"a\",\"b\",\"c\",\"d\",\"e\",\"f\",\"g\",\"h\",\"i\",\"j\",\"k\",\"l\",\"m\"]";
        CurrentLevel.WorldInfo world = CurrentLevel.WorldInfo.FromFile(Text("w",
            "{\"name_key\":\"w\",\"total_stars\":3,\"stars_to_unlock\":0,\"levels\":" + levels + "}"));
        // Thirteen levels with no max_levels are cut to twelve, and round_duration falls back to
        // 30.
        Assert.Equal(12, world.levels.Count);
        Assert.Equal(30.0f, world.roundDuration);

        world = CurrentLevel.WorldInfo.FromFile(Text("w",
            "{\"name_key\":\"w\",\"total_stars\":3,\"stars_to_unlock\":0,\"max_levels\":2,\"round_duration\":45,\"levels\":" + levels + "}"));
        // max_levels 2 keeps the first two in file order.
        Assert.Equal(new[] { "a", "b" }, world.levels.ToArray());
        Assert.Equal(45.0f, world.roundDuration);

        CurrentLevel.LevelInfo level = CurrentLevel.LevelInfo.FromFile(Text("l",
            "{\"name_key\":\"l\",\"bonus_description_key\":\"d\",\"star_thresholds\":[10,20,30]}"));
        // With no bonus fields, the bonus is NumberOf, adoras is 1 and bonusPoints is 0.
        Assert.Equal(AvailableBonuses.Names.NumberOf, level.bonus);
        Assert.Equal(1, level.adoras);
        Assert.Equal(0, level.bonusPoints);
    }

    [Fact]
    public void RatingNeedsMoreThanEachThreshold()
    {
        CurrentLevel.LevelInfo level = new CurrentLevel.LevelInfo();
        level.scoreThesholds = new[] { 10, 20, 30 };
        // Worked through 10, 20, 30: a score equal to a threshold does not pass it, so 10 rates 0
        // and 30 rates 2, while 11, 21 and 31 rate 1, 2 and 3.
        Assert.Equal(0, level.Rating(10));
        Assert.Equal(1, level.Rating(11));
        Assert.Equal(2, level.Rating(21));
        Assert.Equal(2, level.Rating(30));
        Assert.Equal(3, level.Rating(31));
    }
}
