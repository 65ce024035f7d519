/*
 * Drives a ball through its life in a pocket. It enters on the rail, launches by tap or drag, is
 * steered by the beam and by tilt, and re-enters; the level finishes once no adoras are left.
 * LevelScene keeps the whole scene in static fields, so every test calls Level first, which clears
 * its list of woken objects and rebuilds everything. Enter runs frames until the rail clip is
 * idle, invokes the rail and returns pocket.Current. Finger turns a world point into one screen
 * touch and advances a frame so the launcher and beam tracker can read it.
 */
using System.Collections.Generic;

using Xunit;

using UnityEngine;

using static LevelScene;

public class BallLaunchTests : SceneTest
{
    [Fact]
    public void TheAdorasEnterInTurnAndATapLaunchesEach()
    {
        Level(2);
        AuroraBall ball = Enter();
        // Balls come from partyPrefabs in order, instantiated under the launcher, so the first is
        // a clone of prefab 0.
        Assert.Equal(pocket.partyPrefabs[0].name + "(Clone)", ball.name);
        Assert.Same(launcher.transform, ball.transform.parent);
        Assert.True(pocket.hudContainer.animation.isPlaying && steps[0].active);
        // Began and Ended at the same point make a tap with no drag, which launches the ball
        // straight up at 10 along y.
        Finger(launcher.transform.position, TouchPhase.Began);
        Finger(launcher.transform.position, TouchPhase.Ended);
        Assert.True(ball.gameObject.active && launched.active);
        Assert.Equal(new Vector3(0f, 10f, 0f), ball.rigidbody.velocity);

        // The next-ball action is added once here and fetched again further down. The frame lets
        // the destroyed ball compare equal to null under Unity's overloaded equality.
        rail.AddComponent<NextBallAction>().PerformAction();
        Host.Frame();
        Assert.True(ball == null);
        ball = Enter();
        Assert.Equal(pocket.partyPrefabs[1].name + "(Clone)", ball.name);
        // The hud clip is no longer playing for the second ball, and tutorial step 0 stays up
        // until NextTutorialAction moves it on to step 1.
        Assert.True(!pocket.hudContainer.animation.isPlaying && steps[0].active);
        rail.AddComponent<NextTutorialAction>().PerformAction();
        Assert.True(!steps[0].active && steps[1].active);

        // With both adoras used, the next-ball action raises onLevelCompleted, whose marker action
        // shows completed, and the second ball is destroyed instead of a third entering.
        Assert.False(completed.active);
        rail.GetComponent<NextBallAction>().PerformAction();
        Host.Frame();
        Assert.True(completed.active && ball == null);
    }

    [Fact]
    public void DragFlickAndTheBeamsBowl()
    {
        Level(1);
        AuroraBall ball = Enter();
        Vector3 at = launcher.transform.position;
        // The launcher sits at pocket (12, 0, 0) plus local (0, 2, 0), so the touch starts at
        // world (12, 2, 0).
        Finger(at, TouchPhase.Began);
        Host.Frames(10);
        // Dragging 3 units right carries the held ball along with it: 12 + 3 gives x = 15.
        Finger(at += Vector3.right * 3f, TouchPhase.Moved);
        Assert.Equal(15f, ball.transform.position.x, 0.001f);
        // The ball stays inactive while it is dragged; only the Ended phase on the third 0.6-unit
        // step up releases it.
        for (int i = 1; i <= 3; i++)
        {
            Assert.False(ball.gameObject.active);
            Finger(at += Vector3.up * 0.6f, i < 3 ? TouchPhase.Moved : TouchPhase.Ended);
        }
        Assert.True(ball.gameObject.active && launched.active);
        Assert.Equal(10f, ball.rigidbody.velocity.y, 0.001f);

        GameObject beam = pocket.beamRoot.beamRoot;
        // A touch above the flying ball lands on the beam tracker's box, which shows the beam at
        // the finger's x of 15 and gives the ball a net upward change despite its -10 gravity.
        Finger(new Vector3(15f, 12f, 0f), TouchPhase.Began);
        Assert.True(Change(ball.rigidbody).y > 0f && beam.active);
        Assert.Equal(15f, beam.transform.position.x, 0.001f);
        // Each Change call runs twelve frames, so the ball has moved on between these touch
        // events.
        Finger(new Vector3(21f, 12f, 0f), TouchPhase.Moved);
        Assert.Equal(-2f, Change(ball.rigidbody).y, 0.001f);
        Finger(new Vector3(21f, 12f, 0f), TouchPhase.Ended);
        Assert.False(beam.active);
        // Held flat, the tilt follows the flat curve (here, none).
        AuroraBeam tilt = beam.GetComponent<AuroraBeam>();
        // EaseInOut from 0 to 0 yields zero for every input, so any tilt maps to no push.
        tilt.flatAccelerometerFalloff = AnimationCurve.EaseInOut(0f, 0f, 1f, 0f);
        Host.SetAcceleration(new Vector3(0f, -0.5f, -1f));
        // UpdateDisabled is called directly, since the beam went inactive when the finger lifted.
        tilt.UpdateDisabled();
        Assert.Equal(0f, Change(ball.rigidbody).x, 0.001f);

        // Reentry disables the current ball and hides its trail. After the frames it brings the
        // same ball back on the rail, so Enter returns that ball again rather than the next
        // prefab, and tutorial step 0 shows again.
        launcher.AddComponent<BallReenterAction>().PerformAction();
        Assert.False(ball.enabled || ball.Trail.Visible);
        Host.Frames(40);
        Assert.True(ball.enabled && ball.Trail.Visible && rail.animation.isPlaying);
        Assert.Same(rail.transform, ball.transform.parent);
        Assert.Same(ball, Enter());
        Assert.True(steps[0].active);

        // LevelBounds round-trips the rectangle it is given unchanged.
        LevelBounds bounds = new GameObject("bounds").AddComponent<LevelBounds>();
        bounds.Bounds = new Rect(2f, 4f, 20f, 30f);
        Assert.Equal(new Rect(2f, 4f, 20f, 30f), bounds.Bounds);
    }
}

// The level scene a pocket and its launcher live in.
public static class LevelScene
{
    /// <summary>
    /// Set by Level and read by the tests through using static.
    /// </summary>
    public static Pocket pocket;
    public static Camera view;
    public static GameObject rail, launcher, completed, launched;
    public static GameObject[] steps;
    /// <summary>
    /// Objects that Level activates at its end; cleared at the start of each Level.
    /// </summary>
    static readonly List<GameObject> built = new List<GameObject>();

    /// <summary>
    /// With wake false the object is not recorded in built and keeps whatever active state Build
    /// gives it.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool wake = true)
    {
        GameObject go = SceneTest.Build(name, parent);
        if (wake)
        {
            built.Add(go);
        }
        return go;
    }

    // An invoker whose action shows the marker it hands out.
    public static T Marker<T>(out GameObject marker) where T : CALTATRO.BaseInvoker
    {
        GameObject go = Make(typeof(T).Name);
        // The marker is made with wake false, so its becoming active shows that the action ran. It
        // is assigned to the out parameter inside the array initializer.
        go.AddComponent<NMSetObjectsActiveAction>().targets = new[] { marker = Make("marker", null, false) };
        T invoker = go.AddComponent<T>();
        // Reset runs only after the action component is on the object.
        invoker.Reset();
        return invoker;
    }

    /// <summary>
    /// Builds one party prefab: a ball with a collider, a voice component with no categories,
    /// downward gravity of 10 and a 0.5 s teleport clip.
    /// </summary>
    static GameObject Adora(string name)
    {
        GameObject adora = Host.Prefab(name);
        adora.AddComponent<SphereCollider>();
        AuroraBall ball = adora.AddComponent<AuroraBall>();
        ball.voices = adora.AddComponent<PlayVoiceEffects>();
        ball.voices.categories = new PlayVoiceEffects.Category[0];
        ball.baseParameters.gravity = new Vector3(0f, -10f, 0f);
        Host.AddClip(ball.animationController = adora.AddComponent<Animation>(), "teleport_enter_exit", 0.5f);
        // One trail prefab serves as both the normal and the super trail, and all four of its
        // particle slots share one ParticleSystem on a child object.
        GameObject prefab = ball.particleTrailPrefab = ball.particleSuperTrailPrefab = Host.Prefab("trail");
        Trail trail = prefab.AddComponent<Trail>();
        GameObject particles = new GameObject("particles");
        particles.transform.parent = prefab.transform;
        trail.flare = trail.ring = trail.trail = trail.sparkle = particles.AddComponent<ParticleSystem>();
        trail.colours = new Color[6];
        trail.trailDimmer = new float[6];
        return adora;
    }

    // A level whose pocket holds that many adoras.
    public static void Level(int adoras)
    {
        built.Clear();
        CurrentLevel current = Make("boot").AddComponent<CurrentLevel>();
        current.worlds = new TextAsset[0];
        // The JSON's adoras field is the count passed in; this is the only level, selected by name
        // below.
        current.levels = new[] { SceneTest.Text("party", "{\"name_key\":\"p\",\"bonus_description_key\":\"d\",\"star_thresholds\":[1,2,3],\"adoras\":" + adoras + "}") };
        current.Level = "party";
        // Camera at x 12 above the pocket with orthographic half-height 15, so world y from -5 to
        // 25 is in view.
        view = Make("camera").AddComponent<Camera>();
        view.transform.position = new Vector3(12f, 10f, -10f);
        view.orthographicSize = 15f;
        NMTouchTracker touches = Make("touches").AddComponent<NMTouchTracker>();
        NMTouchEventDispatcher dispatcher = Make("raycasts").AddComponent<NMTouchEventDispatcher>();
        dispatcher.touches = touches;
        dispatcher.source = view;
        // The mask 1 << 8 matches layer 8, the layer given to the beam tracker's box and the
        // launcher.
        dispatcher.layer = 1 << 8;
        dispatcher.gameObject.AddComponent<NMRaycastQueue>().raycasts = new CALTATRO.BaseRaycast[] { dispatcher };
        Make("colours").AddComponent<ColourSequence>().sequenceLevels = new[] { new ColourSequence.SequenceLevel { sequence = new[] { ColourSequence.Colours.Green } } };
        Make("bonuses").AddComponent<AvailableBonuses>().bonuses = new Aurora.BaseBonus[0];
        pocket = Make("pocket").AddComponent<Pocket>();
        pocket.transform.position = new Vector3(12f, 0f, 0f);
        Make("sticky").AddComponent<StickyController>().pocket = pocket;
        pocket.boundedCamera = view.gameObject.AddComponent<BoundedCameraFollow>();

        // Pocket-local (0, 10, 1) puts the box centre at world (12, 10, 1). Its 40 by 60 size
        // spans x -8 to 32 and y -20 to 40, so a touch such as (21, 12) hits it.
        GameObject background = Make("beam_tracker", pocket.transform);
        background.transform.localPosition = new Vector3(0f, 10f, 1f);
        background.layer = 8;
        background.AddComponent<BoxCollider>().size = new Vector3(40f, 60f, 0.1f);
        AuroraBeamTracker tracker = pocket.beamRoot = background.AddComponent<AuroraBeamTracker>();
        tracker.Reset();
        tracker.sceneCamera = view;
        tracker.beamRoot = Make("beam", pocket.transform);
        AuroraBeam beam = tracker.beam = tracker.beamRoot.AddComponent<AuroraBeam>();
        beam.pocket = pocket;
        beam.powerFalloff = beam.spinFalloff = AnimationCurve.EaseInOut(0f, 1f, 1f, 1f);
        beam.accelerometerFalloff = beam.flatAccelerometerFalloff = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

        // With radius 1.5 at world (12, 2, 0), the launcher's collider catches touches that start
        // a launch.
        launcher = Make("launcher", pocket.transform, false);
        launcher.transform.localPosition = new Vector3(0f, 2f, 0f);
        launcher.layer = 8;
        launcher.AddComponent<SphereCollider>().radius = 1.5f;
        Launcher launch = launcher.AddComponent<Launcher>();
        launch.Reset();
        launch.touchTracker = touches;
        launch.sceneCamera = view;
        launch.pocket = pocket;
        launch.backgroundCollider = background.GetComponent<BoxCollider>();
        launch.onBallLaunched = Marker<NMManualInvoker>(out launched);
        tracker.launcher = launcher.transform;

        rail = Make("rail", pocket.transform);
        // The rail's 0.5 s ball_enter clip and its manual invoker are what Enter waits on and
        // sends Invoke to.
        Host.AddClip(rail.AddComponent<Animation>(), "ball_enter", 0.5f);
        rail.AddComponent<BallReadyAction>();
        rail.AddComponent<NMManualInvoker>().Reset();
        pocket.ballEntranceRail = rail;
        pocket.partReadyTimer = Make("party_ready", null, false).AddComponent<NMTimedOneShotInvoker>();
        pocket.partReadyTimer.gameObject.AddComponent<PartyReadyAction>();
        pocket.partReadyTimer.Reset();
        Host.AddClip((pocket.hudContainer = Make("hud")).AddComponent<Animation>(), "hud_enter", 0.5f);
        pocket.onLevelCompleted = Marker<NMManualInvoker>(out completed);
        pocket.partyEntranceFocus = Make("party").transform;
        // Every party array is sized by adoras, and each container is the one focus transform. The
        // show, hide, face and name lists all share a single array of objects made with wake
        // false.
        pocket.partyPrefabs = new GameObject[adoras];
        pocket.partyContainers = new Transform[adoras];
        GameObject[] party = new GameObject[adoras];
        for (int i = 0; i < adoras; i++)
        {
            pocket.partyPrefabs[i] = Adora("adora" + i);
            pocket.partyContainers[i] = pocket.partyEntranceFocus;
            party[i] = Make("adora", pocket.partyEntranceFocus, false);
        }
        pocket.partyShowers = pocket.partyHiders = pocket.faces = pocket.names = party;
        steps = new[] { Make("step", null, false), Make("step", null, false) };
        Make("tutorial").AddComponent<TutorialSequence>().steps = steps;
        // Activation waits until every field is set, so Awake and OnEnable on these objects see
        // the complete scene.
        foreach (GameObject go in built)
        {
            go.active = true;
        }
    }

    // The ball rides the entrance rail; the end of its clip calls the rail's invoker.
    public static AuroraBall Enter()
    {
        // A hundred frames let the rail clip finish. RequireReceiver makes SendMessage report an
        // error if nothing on the rail handles Invoke.
        Host.Frames(100);
        Assert.False(rail.animation.isPlaying);
        rail.SendMessage("Invoke", null, SendMessageOptions.RequireReceiver);
        return pocket.Current;
    }

    // The change of velocity over ten frames.
    public static Vector3 Change(Rigidbody body)
    {
        // Two frames run first, then the velocity difference is taken across the next ten; twelve
        // frames pass in all.
        Host.Frames(2);
        Vector3 before = body.velocity;
        Host.Frames(10);
        return body.velocity - before;
    }

    public static void Finger(Vector3 world, TouchPhase phase)
    {
        // The touch uses finger id 0 at the camera's screen point for that world position, and the
        // frame runs so the touch is processed before returning.
        Vector3 screen = view.WorldToScreenPoint(world);
        Host.SetTouches(new Touch(0, new Vector2(screen.x, screen.y), phase));
        Host.Frame();
    }
}
