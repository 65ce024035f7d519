/*
 * Checks the world menu against stored progress, which is two stars with a rainbow on the first
 * level and a stored value on the second. It also checks the end-of-level actions and invokers
 * that read the current level. Menu parts are inactive children built in a fixed order, and Shown
 * turns their visibility into a string of ones and zeros. Swipe drives a touch gesture from a
 * fixed point and then waits ninety frames.
 */
using Xunit;

using UnityEngine;

using static LevelScene;

public class WorldMenuTests : SceneTest
{
    // Two stars and a rainbow on the first level, a try at the second.
    static CurrentLevel Progress()
    {
        Boot();
        LevelStorage storage = LevelStorage.Instance;
        // With this off, stored progress decides which levels open; the second test turns it back
        // on.
        storage.unlockAllLevels = false;
        storage.Store("world1_level1", 2, true);
        storage.Store("world1_level1", 60);
        storage.Store("world1_level2", 10);
        storage.Store("total_stars", 2);
        return CurrentLevel.Instance;
    }

    static GameObject[] Parts(Component owner, int count)
    {
        GameObject[] parts = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            parts[i] = Build("part", owner.transform);
        }
        return parts;
    }

    static LevelSelectionData Level(Transform world)
    {
        LevelSelectionData level = Build("level", world).AddComponent<LevelSelectionData>();
        GameObject[] parts = Parts(level, 11);
        level.index = parts[0];
        level.lockedIndex = parts[1];
        level.rainbow = parts[2];
        level.lockedRainbow = parts[3];
        level.splat = parts[4];
        // Achieved and locked stars alternate, so each star shows as a pair of characters in
        // Shown.
        level.achievedStars = new[] { parts[5], parts[7], parts[9] };
        level.lockedStars = new[] { parts[6], parts[8], parts[10] };
        level.gameObject.AddComponent<NMButton>().Reset();
        level.gameObject.AddComponent<SetLevelAction>();
        return level;
    }

    static string Shown(Component owner)
    {
        string shown = string.Empty;
        for (int i = 0; i < owner.transform.childCount; i++)
        {
            // Writes one character per child, in child order, with 1 for an active child.
            shown += owner.transform.GetChild(i).gameObject.active ? "1" : "0";
        }
        return shown;
    }

    static void Swipe(float x, float y)
    {
        Host.SetTouches(new Touch(0, new Vector2(160f, 240f), TouchPhase.Began));
        Host.Frame();
        Host.SetTouches(new Touch(0, new Vector2(160f + x, 240f + y), TouchPhase.Moved));
        Host.Frame();
        Host.SetTouches(new Touch(0, new Vector2(160f + x, 240f + y), TouchPhase.Ended));
        // Ninety frames let the menu settle before the next check.
        Host.Frames(90);
    }

    [Fact]
    public void MenuShowsProgressAndSwipesBetweenUnlockedWorlds()
    {
        CurrentLevel current = Progress();
        NMTouchTracker touches = Build("touches").AddComponent<NMTouchTracker>();
        SwipeDetection swipe = Build("swipe").AddComponent<SwipeDetection>();
        swipe.touchTracker = touches;
        swipe.sceneCamera = swipe.gameObject.AddComponent<Camera>();
        WorldSelection menu = Build("level_select").AddComponent<WorldSelection>();
        menu.swipe = swipe;
        menu.raycastObject = Build("raycasts");
        menu.systemsToTint = new ParticleSystem[0];
        menu.leftArrow = Build("left");
        menu.rightArrow = Build("right");
        menu.worldSelectOptions = new[] { Build("world_options") };
        menu.levelSelectOptions = new[] { Build("level_options") };
        menu.pivots = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            WorldSelectionData world = Build("world", menu.transform).AddComponent<WorldSelectionData>();
            // The worlds sit 20 units apart, so moving over by one world shifts the menu by 20.
            world.transform.localPosition = new Vector3(20f * i, 0f, 0f);
            world.trailPeices = new GameObject[0];
            GameObject[] parts = Parts(world, 4);
            world.icon = parts[0].transform;
            world.iconLocked = parts[1].transform;
            world.informationParent = parts[2];
            world.trolley = parts[3];
            world.levels = new[] { Level(world.transform), Level(world.transform) };
            menu.worlds.Add(world);
            menu.pivots[i] = world.transform;
        }
        foreach (GameObject go in new[] { touches.gameObject, swipe.gameObject, menu.gameObject, menu.raycastObject })
        {
            go.SetActiveRecursively(true);
        }
        Host.Frames(10);

        WorldSelectionData first = menu.worlds[0];
        WorldSelectionData second = menu.worlds[1];
        // icon, locked icon, information, trolley, levels; level: index, locked index, rainbow,
        // locked rainbow, splat, per star: achieved, locked
        Assert.True(first.unlocked && !second.unlocked);
        // First world: icon, information and both levels show. Second world: locked icon and both
        // levels show.
        Assert.Equal("101011", Shown(first));
        Assert.Equal("010011", Shown(second));
        // Index, rainbow and splat show, then two achieved stars, and the third star is locked.
        Assert.Equal("10101101001", Shown(first.levels[0]));
        // The tried level shows its index and splat, with the rainbow and all three stars locked.
        Assert.Equal("10011010101", Shown(first.levels[1]));
        // In the locked world, the first level shows only its index and splat, with no stars of
        // either kind.
        Assert.Equal("10001000000", Shown(second.levels[0]));
        // The second level there is fully locked and its button is disabled.
        Assert.Equal("01000000000", Shown(second.levels[1]));
        Assert.False(second.levels[1].GetComponent<NMButton>().enabled);

        Swipe(-100f, 10f);
        // A left swipe moves to the second world and leaves only the left arrow showing.
        Assert.Equal(-20f, menu.transform.localPosition.x, 0.01f);
        Assert.True(menu.leftArrow.active && !menu.rightArrow.active);
        Swipe(-100f, 0f);
        Swipe(0f, 200f);
        Swipe(50f, 0f);
        // A swipe past the last world, a vertical swipe on the locked world and a short 50-unit
        // swipe all leave the menu in place and choose no world.
        Assert.Equal(-20f, menu.transform.localPosition.x, 0.01f);
        Assert.Equal(string.Empty, current.World);
        Swipe(100f, 0f);
        Assert.Equal(0f, menu.transform.localPosition.x, 0.01f);

        // A mostly vertical swipe on the unlocked first world chooses it, swapping the world
        // options for the level options.
        Swipe(10f, 200f);
        Assert.Equal("world1", current.World);
        Assert.True(!menu.worldSelectOptions[0].active && menu.levelSelectOptions[0].active && !menu.rightArrow.active);
        first.levels[1].GetComponent<SetLevelAction>().PerformAction();
        // SetLevelAction on the second level makes that level current.
        Assert.Equal("world1_level2", current.Level);

        // Opened on the second world, that world can be chosen once its own data is in.
        LevelStorage.Instance.unlockAllLevels = true;
        current.World = "world2";
        current.Level = "world2_level1";
        WorldSelection again = ((GameObject)Object.Instantiate(menu.gameObject)).GetComponent<WorldSelection>();
        Host.Frames(3);
        // The clone opens on world2, and after three frames choosing it hides the swipe object.
        again.SelectWorld();
        Assert.False(swipe.gameObject.active);
    }

    [Fact]
    public void EndOfLevelButtonsAndInvokersFollowTheCurrentLevel()
    {
        CurrentLevel current = Progress();
        current.World = "world1";
        current.Level = "world1_level1";
        ActivateIfLevelAvailableAction ifNext = new GameObject("if_next").AddComponent<ActivateIfLevelAvailableAction>();
        ifNext.target = Build("next");
        ifNext.setLevelObject = Build("button");
        ifNext.setWorldObject = Build("button");
        ifNext.PerformAction();
        // From the first level a next level exists, so the target shows.
        Assert.True(ifNext.target.active);
        ifNext.setLevelObject.AddComponent<SetLevelAction>().PerformAction();
        ifNext.setWorldObject.AddComponent<SetWorldAction>().PerformAction();
        Assert.Equal("world1_level2", current.Level);
        // The two buttons' actions move to the next level and to the next world.
        Assert.Equal("world2", current.World);
        current.World = "world1";
        ifNext.target.active = false;
        ifNext.PerformAction();
        // With world1_level2 current in world1, the target stays off.
        Assert.False(ifNext.target.active);

        ScoreCenter score = new GameObject("score").AddComponent<ScoreCenter>();
        score.onScoreAdded = score.gameObject.AddComponent<NMManualInvoker>();
        score.enabled = false;
        // Sixty points go to a disabled ScoreCenter before the markers read the level's result.
        score.AddPoints(60, false);
        current.Level = "world1_level1";
        GameObject[] markers = new GameObject[4];
        Marker<IfPassedLevelInvoker>(out markers[0]).gameObject.active = true;
        StarsMatchCriteraInvoker two = Marker<StarsMatchCriteraInvoker>(out markers[1]);
        StarsMatchCriteraInvoker three = Marker<StarsMatchCriteraInvoker>(out markers[2]);
        two.starsRequired = 2;
        three.starsRequired = 3;
        two.gameObject.active = three.gameObject.active = true;
        Host.Frame();
        current.Level = "world1_level2";
        Marker<IfPassedLevelInvoker>(out markers[3]).gameObject.active = true;
        Host.Frame();
        // At the first level the pass and two-star markers fire but the three-star one does not.
        // At the second level the pass marker stays off.
        Assert.Equal(new[] { true, true, false, false }, System.Array.ConvertAll(markers, m => m.active));
    }
}
