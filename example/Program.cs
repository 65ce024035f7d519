// Plays the engine's part for one level of Aurora: reads data/ into TextAssets, builds what the
// boot and level scenes hold, runs the frames, delivers the tap and the ball's collisions, and
// prints what the game computed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using UnityEngine;

using Aurora;
using CALTATRO;

using Colours = ColourSequence.Colours;
using Names = AvailableBonuses.Names;

/// <summary>
/// Main builds the boot objects, ties the chosen level's name to BuildLevel and loads it.
/// BuildLevel and BuildPocket fill the static fields below, and Play and Report then read them, so
/// both must run after the load. Each scene's objects are created inactive through Make or Add, and
/// Wake switches them on together once that scene's builder is done.
/// </summary>
public static class Program
{
    /// <summary>
    /// Layer index given to the beam tracker and the launcher. The touch dispatcher receives it as
    /// the mask 1 &lt;&lt; 8 = 256, so those two objects sit on the one layer its rays are set to.
    /// </summary>
    const int TouchLayer = 8;
    /// <summary>
    /// The strings "0" to "9". They are the key list for every MultiColouredNumbers and the entry
    /// names of the HUD package, and each entry points at the one digit resource.
    /// </summary>
    static readonly string[] Digits = Enumerable.Range(0, 10).Select(i => i.ToString()).ToArray();

    // Objects of the scene being built: inactive until it is complete, as a scene wakes at once.
    static readonly List<GameObject> built = new List<GameObject>();

    /// <summary>
    /// These fields are set while the level scene is built and are read afterwards by Play and
    /// Report. BuildPocket also reads sceneCamera and round, so BuildLevel has to assign them
    /// before it calls BuildPocket.
    /// </summary>
    static Camera sceneCamera;
    static GameRound round;
    static Pocket pocket;
    static GameObject launcher;
    static GameObject rail;
    static GameObject[] pegs;
    static SubmitScoreAction submit;

    public static int Main(string[] args)
    {
        // The prefs file is set first, before any component exists that could use the prefs.
        Host.PlayerPrefsFile = Path.Combine(AppContext.BaseDirectory, "aurora.prefs");
        CurrentLevel current = BuildBoot(FindData());

        // Without an argument, the first level of the first world file in file-name order is
        // played. With no world files at all, worlds[0] throws IndexOutOfRangeException.
        string level = args.Length > 0 ? args[0] : CurrentLevel.WorldInfo.FromFile(current.worlds[0]).levels[0];
        // Takes the first world, in the same order, whose level list names the level. FromFile
        // parses each world file again on every test.
        TextAsset world = current.worlds.FirstOrDefault(w => CurrentLevel.WorldInfo.FromFile(w).levels.Contains(level));
        // A level found in the level data but listed by no world is refused too, as is a listed
        // level with no data; both give exit code 1.
        if (current.LookupLevel(level) == null || world == null)
        {
            Console.WriteLine("Unknown level: " + level);
            return 1;
        }
        // This is the TextAsset's name, which Read set to the file name without its extension.
        current.World = world.name;
        current.Level = level;

        // Ties the level's name to BuildLevel, so the load below builds the level scene from code.
        Host.RegisterScene(level, BuildLevel);
        Application.LoadLevel(level);
        Play();
        Report();
        return 0;
    }

    /// <summary>
    /// Walks up from the executable's folder until one of the folders holds a data folder. If none
    /// does up to the root, dir becomes null and the next dir.FullName in the loop test throws
    /// NullReferenceException.
    /// </summary>
    static string FindData()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "data")))
        {
            dir = dir.Parent;
        }
        return Path.Combine(dir.FullName, "data");
    }

    static TextAsset[] Read(string dir)
    {
        // The ordinal sort on full paths keeps the order the same on every culture. Each asset is
        // named after its file, so data/levels/x.json becomes a TextAsset named x.
        return Directory.GetFiles(dir, "*.json").OrderBy(f => f, StringComparer.Ordinal)
            .Select(f => new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
    }

    static CurrentLevel BuildBoot(string data)
    {
        // Every object made here stays inactive until Wake at the end, so the boot components wake
        // only after all their fields and children are in place.
        GameObject boot = Make("boot");
        CurrentLevel current = boot.AddComponent<CurrentLevel>();
        current.worlds = Read(Path.Combine(data, "worlds"));
        current.levels = Read(Path.Combine(data, "levels"));

        NMLeaderboardLookup boards = Add<NMLeaderboardLookup>("leaderboards", boot.transform);
        NMLocalLeaderboard local = Add<NMLocalLeaderboard>("local", boards.transform);
        // Each storage gets its own key, which keeps the leaderboards, achievements and levels
        // apart in the prefs.
        local.storage.key = "leaderboards";
        // Set in the inspector: best scores first.
        typeof(NMLocalLeaderboard).GetField("sort", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(local, NMLocalLeaderboard.SortOrder.Descending);
        boards.Reset();

        AchievementLookup achievements = Add<AchievementLookup>("achievements", boot.transform);
        LocalAchievements localAchievements = Add<LocalAchievements>("local", achievements.transform);
        localAchievements.storage.key = "achievements";
        // The achievement lookup gets its board list directly, and the local achievements are its
        // only entry.
        achievements.allBoards = new MonoBehaviour[] { localAchievements };

        LevelStorage storage = Add<LevelStorage>("level_storage", boot.transform);
        storage.storage.key = "levels";
        storage.storage.defaultValue = "{}";
        storage.unlockAllLevels = false;

        NMTranslatedStringLookup strings = Add<NMTranslatedStringLookup>("strings", boot.transform);
        foreach (TextAsset language in Read(Path.Combine(data, "strings")))
        {
            // Each strings file must be named after a SystemLanguage member, so English.json fills
            // index 10. Any other name makes Enum.Parse throw ArgumentException.
            strings.languageDatabases[(int)Enum.Parse<SystemLanguage>(language.name)] = language;
        }
        // Activates everything made since the last Wake, in creation order, so the boot objects
        // are awake before Main reads current.
        Wake();
        return current;
    }

    /// <summary>
    /// Runs when the level loads. It builds the camera, touch input, pools, scoring, bonuses, the
    /// pocket and five pegs, then wakes them all at once. The order matters: sceneCamera and round
    /// must exist before BuildPocket, and pocket only exists after it.
    /// </summary>
    static void BuildLevel()
    {
        // The camera is centred at x 12, like the pocket. With orthographicSize 15 it sees y from
        // -1 to 29 around its centre at y 14, which is also where the beam tracker sits.
        GameObject cameraObject = Make("camera", null, new Vector3(12f, 14f, -10f));
        sceneCamera = cameraObject.AddComponent<Camera>();
        sceneCamera.orthographicSize = 15f;
        BoundedCameraFollow follow = cameraObject.AddComponent<BoundedCameraFollow>();

        NMTouchTracker touches = Add<NMTouchTracker>("touches");
        GameObject raycasts = Make("raycasts");
        NMTouchEventDispatcher dispatcher = raycasts.AddComponent<NMTouchEventDispatcher>();
        dispatcher.touches = touches;
        dispatcher.source = sceneCamera;
        dispatcher.layer = 1 << TouchLayer;
        // The queue's only raycast is the touch dispatcher.
        raycasts.AddComponent<NMRaycastQueue>().raycasts = new BaseRaycast[] { dispatcher };

        // HUD and sound cues hang here: nothing is shown or heard.
        NMManualInvoker cues = Invoker<NMManualInvoker>(Make("cues"));

        Add<ResourceCache>("resources");
        // One digit prefab, with the default NMBounds width of 1, stands for all ten digits, since
        // every package entry names the path hud/digit.
        GameObject digit = Host.Prefab("digit");
        digit.AddComponent<NMBounds>();
        Host.RegisterResource("hud/digit", digit);
        GameObject hud = Make("hud_v2");
        ResourcePackage hudPackage = hud.AddComponent<ResourcePackage>();
        // Only the Ultra quality level has entries.
        hudPackage.databases = new[] { new ResourcePackage.Level { quality = ResourcePackage.Quality.Ultra,
            entries = Digits.Select(d => new ResourcePackage.DatabaseEntry { name = d, assetPath = "hud/digit" }).ToArray() } };

        RecyclingPlant plant = Add<RecyclingPlant>("recycling");
        // The HUD object is handed to the plant as its one required object.
        plant.requiredObjects = new[] { new RecyclingPlant.TaggedObject { stored = hud } };
        GameObject[] pulses = { Pooled("pulse_x1", plant, true), Pooled("pulse_x2", plant, true), Pooled("pulse_x3", plant, true) };
        GameObject lit = Pooled("pegs_lit", plant, true);
        // The score popup is the only pooled prefab made without a particle system.
        GameObject popup = Pooled("score_popup", plant, false);
        ScoreAndMultiplier popupNumbers = popup.AddComponent<ScoreAndMultiplier>();
        popup.AddComponent<ScorePopup>().distance = 1f;
        popupNumbers.plant = plant;
        popupNumbers.alpha = 1f;
        popupNumbers.score = Numbers(Make("score", popup.transform), null);
        popupNumbers.multiplier = Numbers(Make("multiplier", popup.transform), null);
        popupNumbers.multiplierX = Add<TintedAutoReference>("x", popup.transform);
        popupNumbers.multiplierX.Reset();
        // Three inactive spares of each pulse and of the popup, and five of the lit-pegs effect,
        // are parked under the plant.
        foreach (GameObject prefab in pulses.Append(popup))
        {
            Fill(plant, prefab, 3);
        }
        Fill(plant, lit, 5);

        ColourSequence sequence = Add<ColourSequence>("colour_sequence");
        // One sequence level: green, then blue, then purple.
        sequence.sequenceLevels = new[] { new ColourSequence.SequenceLevel { sequence = new[] {
            Colours.Green, Colours.Blue, Colours.Purple } } };
        sequence.onColourCompleted = cues;

        round = Add<GameRound>("round");
        round.onRoundComplete = cues;
        // The same silent cues invoker fills all three slots, for the warnings and for their
        // cancels.
        round.onTimerWarning = round.onTimerWarningCancel = new[] { cues, cues, cues };

        ScoreCenter score = Add<ScoreCenter>("score");
        score.round = round;
        score.speedShotTimeout = new[] { 2f, 1.5f, 1f };
        // One level value, whose pegs list holds six entries of 10.
        score.levelValues = new[] { new ScoreCenter.LevelValue { pegs = Enumerable.Repeat(10, 6).ToArray() } };
        score.onMultiplierLost = score.onScoreAdded = cues;
        score.scoreText = Numbers(Make("score_text", score.transform), hudPackage);

        Add<ImpactEffect>("impacts").effects = new ImpactEffect.Effect[0];
        StickyController sticky = Add<StickyController>("sticky");
        Sparkle sparkle = Add<Sparkle>("sparkle");
        sparkle.sides = new[] { cues, cues };
        sparkle.iconLocations = new[] { sparkle.transform, sparkle.transform };
        // One icon slot per bonus name, all left null.
        sparkle.icons = new GameObject[(int)Names.NumberOf];

        AvailableBonuses bonuses = Add<AvailableBonuses>("bonuses");
        Bonus<ColouriserSuperShot>(bonuses, Names.ColouriserSuperShot);
        Bonus<CollectorSuperShot>(bonuses, Names.CollectorSuperShot);
        Bonus<LongShot>(bonuses, Names.LongSuperShot);
        Bonus<ChainShot>(bonuses, Names.ChainSuperShot);
        // Reset runs only after the four bonus children exist.
        bonuses.Reset();

        // BuildPocket reads the static sceneCamera and round set above and fills the static
        // pocket, which the three components below then receive.
        BuildPocket(follow, touches, cues, sequence.colourValues);
        sticky.pocket = pocket;
        sparkle.pocket = pocket;
        round.pocket = pocket;

        GameObject pegsRoot = Make("pegs");
        pegsRoot.AddComponent<SyncCurrentColourWithPegs>();
        pegs = new GameObject[5];
        for (int i = 0; i < pegs.Length; i++)
        {
            // The pegs sit 3 apart from x 6 to x 18, with y alternating between 14 and 17. For
            // example, peg3 is at (15, 17, 0) under a root at the origin.
            GameObject peg = Make("peg" + i, pegsRoot.transform, new Vector3(6f + 3f * i, 14f + 3f * (i % 2), 0f));
            peg.tag = "peg";
            // Radius 0.5 matches the distance from the peg's centre at which Collide places the
            // contact point.
            peg.AddComponent<SphereCollider>().radius = 0.5f;
            SyncColourIndex index = peg.AddComponent<SyncColourIndex>();
            // One child per colour, named after its Colours member, serves as the peg's
            // visualisations for the single level.
            GameObject[] looks = Enumerable.Range(0, (int)Colours.NumberOf)
                .Select(c => Make(((Colours)c).ToString(), peg.transform)).ToArray();
            index.levelVisualisations = new[] { new SyncColourIndex.LevelVisualisation { colour = looks } };
            index.allChangedPrefab = lit;
            peg.AddComponent<NextColourInSequenceAction>().peg = index;
            ScorePegAction scorePeg = peg.AddComponent<ScorePegAction>();
            scorePeg.pulsePrefabs = pulses;
            scorePeg.scorePrefab = popup;
            // The invoker is added last, so its Reset takes the NextColourInSequenceAction and
            // ScorePegAction already on the peg.
            Invoker<NMCollisionVolumeEventInvoker>(peg);
            pegs[i] = peg;
        }
        // Wakes the level's objects. The launcher, ready, face and name objects were made with
        // wake false and stay inactive.
        Wake();
    }

    static void BuildPocket(BoundedCameraFollow follow, NMTouchTracker touches, NMManualInvoker cues, Color[] colours)
    {
        // The pocket root sits at (12, 0, 0), and the children below are placed relative to it.
        GameObject root = Make("pocket", null, new Vector3(12f, 0f, 0f));
        pocket = root.AddComponent<Pocket>();

        // This is world position (12, 14, 1), the camera's centre. Its 40 by 60 box on the touch
        // layer takes taps across the 30-unit-high view, and it is also the launcher's background
        // collider.
        GameObject trackerObject = Make("beam_tracker", root.transform, new Vector3(0f, 14f, 1f));
        trackerObject.layer = TouchLayer;
        BoxCollider background = trackerObject.AddComponent<BoxCollider>();
        background.size = new Vector3(40f, 60f, 0.1f);
        AuroraBeamTracker tracker = trackerObject.AddComponent<AuroraBeamTracker>();
        // Reset runs before the fields are assigned, so nothing it sets can replace them.
        tracker.Reset();
        tracker.sceneCamera = sceneCamera;
        tracker.beamRoot = Make("beam", root.transform);
        tracker.beam = tracker.beamRoot.AddComponent<AuroraBeam>();
        tracker.beam.pocket = pocket;
        // Power and spin fall from 1 at time 0 to 0 at time 1, with zero tangents. At 0.5 the
        // curve gives 0.5, and at 0.25 it gives 2(0.25)^3 - 3(0.25)^2 + 1 = 0.84375.
        tracker.beam.powerFalloff = tracker.beam.spinFalloff = AnimationCurve.EaseInOut(0f, 1f, 1f, 0f);
        // The accelerometer curves run the other way, rising from 0 to 1.
        tracker.beam.accelerometerFalloff = tracker.beam.flatAccelerometerFalloff = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        pocket.beamRoot = tracker;

        // The launcher sits at world (12, 2, 0) and is left out of Wake, so it stays inactive when
        // the scene wakes.
        launcher = Make("launcher", root.transform, new Vector3(0f, 2f, 0f), false);
        launcher.layer = TouchLayer;
        launcher.AddComponent<SphereCollider>().radius = 1.5f;
        Launcher launch = launcher.AddComponent<Launcher>();
        launch.Reset();
        launch.touchTracker = touches;
        launch.sceneCamera = sceneCamera;
        launch.pocket = pocket;
        launch.backgroundCollider = background;
        tracker.launcher = launcher.transform;
        GameObject launched = Make("ball_launched", root.transform);
        // round must already be set, as BuildLevel does, or this action gets null.
        launched.AddComponent<StartTickingAction>().round = round;
        // The invoker is added after the action, so its Reset picks the action up.
        launch.onBallLaunched = Invoker<NMManualInvoker>(launched);

        // The end of the rail's "ball_enter" clip holds an animation event calling its invoker.
        rail = Make("ball_entrance_rail", root.transform, new Vector3(0f, -3f, 0f));
        // A 0.5-second clip plays on the rail, and Play waits for it to start and end before
        // sending the invoke by hand.
        Host.AddClip(rail.AddComponent<Animation>(), "ball_enter", 0.5f);
        rail.AddComponent<BallReadyAction>();
        // Added after BallReadyAction, so this invoker holds that action; Play sends "Invoke" to
        // this object.
        Invoker<NMManualInvoker>(rail);
        pocket.ballEntranceRail = rail;

        GameObject ready = Make("party_ready", root.transform, default, false);
        ready.AddComponent<PartyReadyAction>();
        pocket.partReadyTimer = Invoker<NMTimedOneShotInvoker>(ready);
        // A delay of half a second for the timed invoker on the party-ready object.
        pocket.partReadyTimer.delay = 0.5f;

        pocket.hudContainer = Make("hud", root.transform);
        Host.AddClip(pocket.hudContainer.AddComponent<Animation>(), "hud_enter", 0.5f);

        GameObject party = Make("party", root.transform);
        pocket.partyContainers = new[] { party.transform };
        pocket.supportersLocations = new Transform[0];
        // One party, whose prefab is the adora built with the sequence's colours.
        pocket.partyPrefabs = new[] { Adora(colours) };
        pocket.partyShowers = new[] { Make("shower", party.transform) };
        pocket.partyHiders = new[] { Make("hider", party.transform) };
        pocket.faces = new[] { Make("face", party.transform, default, false) };
        pocket.names = new[] { Make("name", party.transform, default, false) };
        pocket.partyEntranceFocus = party.transform;
        pocket.boundedCamera = follow;

        GameObject stopped = Make("level_stopped", root.transform);
        stopped.AddComponent<StopTickingAction>().round = round;
        pocket.onLevelStopped = Invoker<NMManualInvoker>(stopped);
        pocket.onStopSequenceCompleted = cues;
        GameObject completed = Make("level_completed", root.transform);
        submit = completed.AddComponent<SubmitScoreAction>();
        // The completed object's SubmitScoreAction is kept in submit for Report's star and rainbow
        // lines.
        pocket.onLevelCompleted = Invoker<NMManualInvoker>(completed);
    }

    // The adora: a ball with its trails; its trail bursts when the round ends, and then the next ball comes.
    static GameObject Adora(Color[] colours)
    {
        GameObject adora = Host.Prefab("adora");
        adora.AddComponent<SphereCollider>().radius = 0.5f;
        PlayVoiceEffects voices = adora.AddComponent<PlayVoiceEffects>();
        voices.categories = new PlayVoiceEffects.Category[0];
        AuroraBall ball = adora.AddComponent<AuroraBall>();
        ball.voices = voices;
        // The plain trail is tinted and the super trail is not.
        ball.particleTrailPrefab = TrailPrefab("trail", true, colours);
        ball.particleSuperTrailPrefab = TrailPrefab("super_trail", false, colours);
        ball.onColourChangeEffect = Host.Prefab("colour_change");
        Particles("sparks", ball.onColourChangeEffect);
        return adora;
    }

    static GameObject TrailPrefab(string name, bool tint, Color[] colours)
    {
        GameObject root = Host.Prefab(name);
        Trail trail = root.AddComponent<Trail>();
        trail.flare = Particles("flare", root);
        trail.ring = Particles("ring", root);
        trail.trail = Particles("trail", root);
        trail.sparkle = Particles("sparkle", root);
        trail.colours = colours;
        // One dimmer of 0.5 per colour, so its length always matches colours.
        trail.trailDimmer = Enumerable.Repeat(0.5f, colours.Length).ToArray();
        trail.tint = tint;
        trail.burstPrefab = Host.Prefab(name + "_burst");
        Particles("sparks", trail.burstPrefab);
        trail.burstPrefab.AddComponent<NextBallAction>();
        // timeRemainingAtBurst is read once here, from the Trail just added, so a later change to
        // that field does not reach the invoker.
        Invoker<NMTimedOneShotInvoker>(trail.burstPrefab).delay = trail.timeRemainingAtBurst;
        return root;
    }

    static ParticleSystem Particles(string name, GameObject parent)
    {
        return Add<ParticleSystem>(name, parent.transform);
    }

    static MultiColouredNumbers Numbers(GameObject go, ResourcePackage package)
    {
        MultiColouredNumbers numbers = go.AddComponent<MultiColouredNumbers>();
        numbers.indices = new[] { new MultiColouredNumbers.IndexKeys { keys = Digits } };
        // This is null for the popup's numbers; only the score text gets the HUD package.
        numbers.package = package;
        return numbers;
    }

    static void Bonus<T>(AvailableBonuses bonuses, Names id) where T : BaseBonus
    {
        // Each bonus is a child named after its id and has no magnitudes.
        T bonus = Add<T>(id.ToString(), bonuses.transform);
        bonus.id = id;
        bonus.magnetudes = new BaseBonus.Magnetude[0];
    }

    // A prefab the recycling plant hands out; it goes back to the plant half a second after use.
    static GameObject Pooled(string name, RecyclingPlant plant, bool particles)
    {
        GameObject prefab = Host.Prefab(name);
        if (particles)
        {
            prefab.AddComponent<ParticleSystem>();
        }
        prefab.AddComponent<Recyclable>();
        RecycleObjectAction recycle = prefab.AddComponent<RecycleObjectAction>();
        recycle.plant = plant;
        recycle.root = prefab;
        // Added after RecycleObjectAction, so its Reset takes that action.
        Invoker<NMTimedOneShotInvoker>(prefab).delay = 0.5f;
        return prefab;
    }

    static void Fill(RecyclingPlant plant, GameObject prefab, int count)
    {
        // The prefab is switched off first, so every copy is made inactive.
        prefab.SetActiveRecursively(false);
        for (int i = 0; i < count; i++)
        {
            GameObject spare = (GameObject)UnityEngine.Object.Instantiate(prefab);
            // Each spare takes the prefab's exact name.
            spare.name = prefab.name;
            spare.transform.parent = plant.transform;
        }
    }

    // What the editor does when an invoker is added: it takes the actions already on its object.
    static T Invoker<T>(GameObject go) where T : BaseInvoker
    {
        T invoker = go.AddComponent<T>();
        // Reset collects the actions on the object at this moment, so actions added afterwards are
        // not included.
        invoker.Reset();
        return invoker;
    }

    static GameObject Make(string name, Transform parent = null, Vector3 at = default, bool wake = true)
    {
        GameObject go = new GameObject(name);
        // The object is inactive from the start, so components added next don't wake before their
        // fields are set. The parent is set before localPosition, so at is relative to the parent.
        go.active = false;
        go.transform.parent = parent;
        go.transform.localPosition = at;
        if (wake)
        {
            // Only objects made with wake true are listed; the others stay inactive through Wake.
            built.Add(go);
        }
        return go;
    }

    static T Add<T>(string name, Transform parent = null, Vector3 at = default, bool wake = true) where T : Component
    {
        return Make(name, parent, at, wake).AddComponent<T>();
    }

    static void Wake()
    {
        // Objects wake in creation order. The list is then cleared, so the level's Wake does not
        // touch the boot objects again.
        foreach (GameObject go in built)
        {
            go.active = true;
        }
        built.Clear();
    }

    /// <summary>
    /// Drives the run: the rail entry, one tap on the launcher, then hits on the pegs until the
    /// round stops, then a wait for the ball to go.
    /// </summary>
    static void Play()
    {
        // The party arrives and the ball rides the entrance rail.
        RunUntil(() => rail.animation.isPlaying);
        RunUntil(() => !rail.animation.isPlaying);
        // Sent by hand at the clip's end, in place of the animation event.
        rail.SendMessage("Invoke", null, SendMessageOptions.RequireReceiver);
        Host.Frame();
        // One frame after the invoke, pocket.Current gives the ball that the loop below strikes
        // the pegs with.
        GameObject ball = pocket.Current.gameObject;

        // A tap on the launcher.
        Vector3 screen = sceneCamera.WorldToScreenPoint(launcher.transform.position);
        Vector2 point = new Vector2(screen.x, screen.y);
        // Began and Ended go out on separate frames with the same finger id and point, which makes
        // a tap with no drag.
        Host.SetTouches(new Touch(0, point, TouchPhase.Began));
        Host.Frame();
        Host.SetTouches(new Touch(0, point, TouchPhase.Ended));
        Host.Frame();

        // The ball strikes the pegs in turn until the round stops: the sequence ended or the time ran out.
        for (int hit = 0; round.Ticking; hit++)
        {
            Collide(ball, pegs[hit % pegs.Length]);
            Host.Frames(18);
        }
        // A destroyed object compares equal to null, so this waits at most 3600 frames for the
        // ball to be destroyed.
        RunUntil(() => ball == null);
    }

    static void RunUntil(Func<bool> done)
    {
        // done is checked before each frame, so no frame runs if it already holds. After 60 * 60 =
        // 3600 frames the method returns with no sign that done never held.
        for (int frame = 0; frame < 60 * 60 && !done(); frame++)
        {
            Host.Frame();
        }
    }

    // The engine's collision: each side hears of the other.
    static void Collide(GameObject ball, GameObject peg)
    {
        // The normal points from the peg to the ball. With the ball at (12, 2, 0) and peg0 at (6,
        // 14, 0), the difference is (6, -12, 0) with length about 13.42. That gives a normal of
        // about (0.447, -0.894, 0) and a contact point of about (6.22, 13.55, 0) on the peg's 0.5
        // radius.
        Vector3 normal = (ball.transform.position - peg.transform.position).normalized;
        Vector3 point = peg.transform.position + normal * 0.5f;
        // The impulse is the ball's speed times its mass along the normal, so the ball must have a
        // Rigidbody.
        Vector3 impulse = normal * ball.rigidbody.velocity.magnitude * ball.rigidbody.mass;
        ball.SendMessage("OnCollisionEnter", Contact(peg, point, normal, impulse), SendMessageOptions.DontRequireReceiver);
        // The peg's copy has the normal and the impulse reversed.
        peg.SendMessage("OnCollisionEnter", Contact(ball, point, normal * -1f, impulse * -1f), SendMessageOptions.DontRequireReceiver);
    }

    static Collision Contact(GameObject other, Vector3 point, Vector3 normal, Vector3 impulse)
    {
        // The Collision reports the other object's Collider.
        return new Collision(other.GetComponent<Collider>(), new[] { new ContactPoint(point, normal) }, impulse);
    }

    static void Report()
    {
        // Reads the singletons made by the boot and level scenes; ScoreCenter and ColourSequence
        // come from the level.
        CurrentLevel current = CurrentLevel.Instance;
        NMTranslatedStringLookup strings = NMTranslatedStringLookup.Instance;
        CurrentLevel.LevelInfo info = current.CurrentLevelInfo;
        ScoreCenter score = ScoreCenter.Instance;
        LevelStorage.Stars stored = LevelStorage.Instance.Query(current.Level, true);
        string world = current.World;

        Console.WriteLine();
        Console.WriteLine($"Level: {strings.Lookup(info.nameKey)} ({current.Level}, {strings.Lookup(current.LookupWorldInfo(world).nameKey)})");
        Console.WriteLine($"Colour sequences completed: {ColourSequence.Instance.CompletedSequences}, time left: {round.TimeRemaining:0.00} s");
        Console.WriteLine($"Score: {score.Score}, time bonus: {score.TimeRemainingBonus}, rating by the level's thresholds: {info.Rating(score.Score)}");
        Console.WriteLine($"Stars gained this run: {submit.StarIncrease}, rainbows gained: {submit.RainbowIncrease}");
        Console.WriteLine($"LevelStorage {current.Level}: {stored.rating} stars, rainbow: {stored.bonus}, best score: {stored.score}");
        Console.WriteLine("Local leaderboards:");
        NMLocalLeaderboard local = (NMLocalLeaderboard)NMLeaderboardLookup.Instance["local"];
        // The boards are named after the level, the world, the world with _stars and _rainbows,
        // and the totals; only the non-empty ones are printed.
        foreach (string board in new[] { current.Level, world, world + "_stars", world + "_rainbows",
            "total_stars", "total_rainbows", "total_perfect_levels", "global" })
        {
            List<Score> entries = local.InstantQuery(board, local.MaxEntries);
            if (entries.Count > 0)
            {
                Console.WriteLine($"  {board}: {string.Join(", ", entries.Select(e => e.score))}");
            }
        }
    }
}
