/*
 * Checks that LevelStorage keeps each level's best result across Store calls. It also checks that
 * the wipe and empty-prefs actions clear what was written to PlayerPrefs, with results read after
 * Load.
 */
using Xunit;

using UnityEngine;

public class ProgressTests : SceneTest
{
    [Fact]
    public void LevelStorageKeepsTheBestResultUntilWiped()
    {
        Boot();
        LevelStorage storage = LevelStorage.Instance;
        // Ratings 2, 1, 1 keep 2, a bonus once earned stays true, and the score overload records
        // 120.
        storage.Store("world1_level1", 2, false);
        storage.Store("world1_level1", 1, true);
        storage.Store("world1_level1", 1, false);
        storage.Store("world1_level1", 120);
        storage.Store("world2_level1", 3, false);
        // Written directly so the wipe can be seen clearing it.
        PlayerPrefs.SetString("local_achievements", "{\"all_stars\":1}");

        storage.Load();
        LevelStorage.Stars stars = storage.Query("world1_level1");
        Assert.Equal(new object[] { 2, true, 120 }, new object[] { stars.rating, stars.bonus, stars.score });
        Assert.Equal(3, storage.Query("world2_level1").rating);

        NMManualInvoker reset = Build("reset").AddComponent<NMManualInvoker>();
        reset.gameObject.AddComponent<WipeStorageAction>().Reset();
        reset.gameObject.active = true;
        reset.Invoke();

        storage.Load();
        stars = storage.Query("world1_level1");
        // After the wipe the level reads rating 1, no bonus and score 0, and the achievement and
        // score prefs hold "{}".
        Assert.Equal(new object[] { 1, false, 0 }, new object[] { stars.rating, stars.bonus, stars.score });
        Assert.Equal("{}", PlayerPrefs.GetString("local_achievements"));
        Assert.Equal("{}", PlayerPrefs.GetString("local_scores"));
    }

    [Fact]
    public void NothingIsStoredForNoStarsAndLockedLevelsRateZero()
    {
        Boot();
        LevelStorage storage = LevelStorage.Instance;
        storage.unlockAllLevels = false;
        storage.Store("world1_level2", 0, false);
        // The "none" default tells a missing key apart from a stored one.
        Assert.Equal("none", PlayerPrefs.GetString("levels", "none"));
        Assert.Equal(0, storage.Query("world1_level2").rating);

        NMManualInvoker clear = Build("clear").AddComponent<NMManualInvoker>();
        clear.gameObject.AddComponent<NMEmptyPlayerPrefsAction>().Reset();
        clear.gameObject.active = true;
        // A one-star result is stored, then the empty-prefs action removes the levels key again.
        storage.Store("world1_level2", 1, false);
        clear.Invoke();
        Assert.Equal("none", PlayerPrefs.GetString("levels", "none"));
    }
}
