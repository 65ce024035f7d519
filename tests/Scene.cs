using System;
using System.IO;
using System.Reflection;

using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Plays the engine's part for the tests: each test starts from an empty world, and builds the
// objects a scene would hold, wiring their fields before they wake.
public abstract class SceneTest
{
    protected SceneTest()
    {
        // xUnit makes a new instance for every test, so each starts from an empty world. Host is
        // shared, so the assembly turns off parallel runs.
        Host.Reset();
    }

    // A scene object, inactive until the test has wired it (a scene's fields are set before Awake).
    public static GameObject Build(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.active = false;
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        return go;
    }

    // One of the game's data files (data/...), as the TextAsset a scene would reference.
    public static TextAsset Data(string path)
    {
        string dir = AppContext.BaseDirectory;
        // Walks up from the build output to the first folder holding data. With none on the way,
        // dir turns null at the root and Path.Combine throws.
        while (!Directory.Exists(Path.Combine(dir, "data")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        TextAsset asset = new TextAsset(File.ReadAllText(Path.Combine(dir, "data", path)));
        // The extension is dropped, as a TextAsset takes its file's name.
        asset.name = Path.GetFileNameWithoutExtension(path);
        return asset;
    }

    public static TextAsset Text(string name, string text)
    {
        TextAsset asset = new TextAsset(text);
        asset.name = name;
        return asset;
    }

    // The boot scene, started: current level, storage, leaderboards, achievements and strings.
    public static GameObject Boot()
    {
        GameObject boot = Build("boot");
        CurrentLevel current = boot.AddComponent<CurrentLevel>();
        current.worlds = new[] { Data("worlds/world1.json"), Data("worlds/world2.json") };
        current.levels = new[] { Data("levels/world1_level1.json"), Data("levels/world1_level2.json"),
            Data("levels/world2_level1.json"), Data("levels/world2_level2.json") };
        LevelStorage storage = boot.AddComponent<LevelStorage>();
        // The keys the progress tests read back from PlayerPrefs.
        storage.storage.key = "levels";
        storage.storage.defaultValue = "{}";

        GameObject boards = Build("local", boot.transform);
        NMLocalLeaderboard local = boards.AddComponent<NMLocalLeaderboard>();
        local.storage.key = "local_scores";
        local.storage.defaultValue = "{}";
        // Best first, as the inspector sets the board.
        typeof(NMLocalLeaderboard).GetField("sort", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(local, NMLocalLeaderboard.SortOrder.Descending);
        boot.AddComponent<NMLeaderboardLookup>().allBoards = new CALTATRO.BaseLeaderboard[] { local };

        GameObject achievements = Build("local", boot.transform);
        LocalAchievements localAchievements = achievements.AddComponent<LocalAchievements>();
        localAchievements.storage.key = "local_achievements";
        boot.AddComponent<AchievementLookup>().allBoards = new MonoBehaviour[] { localAchievements };

        NMTranslatedStringLookup strings = boot.AddComponent<NMTranslatedStringLookup>();
        // Databases are indexed by SystemLanguage value.
        strings.languageDatabases[(int)SystemLanguage.English] = Data("strings/English.json");

        boot.SetActiveRecursively(true);
        // One frame lets what starts on the first update run before the test goes on.
        Host.Frame();
        return boot;
    }

    // A finger down at a screen point for one frame, then lifted for one frame.
    public static void Tap(Vector2 position)
    {
        Host.SetTouches(new Touch(0, position, TouchPhase.Began));
        Host.Frame();
        Host.SetTouches(new Touch(0, position, TouchPhase.Ended));
        Host.Frame();
    }
}
