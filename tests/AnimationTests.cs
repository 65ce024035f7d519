using System;

using Xunit;

using UnityEngine;

public class AnimationTests : SceneTest
{
    // A tear of frames (its children) shown a quarter second each.
    static AnimatedTear Tear(string name, Transform parent, int frames, bool loop)
    {
        AnimatedTear tear = Build(name, parent).AddComponent<AnimatedTear>();
        tear.loop = loop;
        // The three arrays share one length, so index i of frames, frameEvents and frameTimes all
        // describe frame i; each frame is a child of the tear, so activating an ancestor
        // recursively reaches it.
        tear.frames = new GameObject[frames];
        // Each slot is left null; a test that wants a callback on a frame stores an invoker at
        // that index, as the database test does for cry's frame 2.
        tear.frameEvents = new NMManualInvoker[frames];
        tear.frameTimes = new float[frames];
        for (int i = 0; i < frames; i++)
        {
            tear.frames[i] = Build(name + "_" + i, tear.transform);
            tear.frameTimes[i] = 0.25f;
        }
        return tear;
    }

    // The one frame shown.
    static int Shown(GameObject[] frames)
    {
        // Single fails the test when no frame or more than one is active, so the index found next
        // is never -1.
        Assert.Single(frames, frame => frame.active);
        return Array.FindIndex(frames, frame => frame.active);
    }

    /// <summary>
    /// The renderer sits on a child named mesh, which is why the tests activate its owner with
    /// SetActiveRecursively.
    /// </summary>
    static Renderer Mesh(GameObject parent)
    {
        return Build("mesh", parent.transform).AddComponent<Renderer>();
    }

    [Fact]
    public void DatabasePlaysTearsFramesInTime()
    {
        GameObject tears = Build("tears");
        AnimationDatabase database = tears.AddComponent<AnimationDatabase>();
        AnimatedTear blink = Tear("blink", tears.transform, 2, true);
        AnimatedTear cry = Tear("cry", tears.transform, 3, false);
        cry.delay = 0.3f;
        database.animations = new[] { blink, cry };
        GameObject splash = Build("splash");
        // The invoker for cry's last frame sits on tears beside an action that activates splash,
        // so splash turning on shows the frame event fired; Count tallies how often that same
        // invoker runs.
        cry.frameEvents[2] = tears.AddComponent<NMManualInvoker>();
        tears.AddComponent<NMSetObjectsActiveAction>().targets = new[] { splash };
        cry.frameEvents[2].Reset();
        InvokerTests.Counter lastFrame = InvokerTests.Count(cry.frameEvents[2]);
        tears.SetActiveRecursively(true);
        // Three frames after activation both tears are still expected hidden: nothing shows until
        // PlayAnimation asks for it.
        Host.Frames(3);
        Assert.False(blink.gameObject.active || cry.gameObject.active);

        database.PlayAnimation("blink");
        Assert.Equal(0, Shown(blink.frames));
        // 0.3 s is past one 0.25 s frame time, so blink moves from frame 0 to frame 1.
        Host.Frame(0.3f);
        Assert.Equal(1, Shown(blink.frames));
        // A restart would show frame 1 again after 0.3 s more; the expected 0 means this second
        // call leaves blink running and its two-frame loop wraps from frame 1 back to frame 0.
        database.PlayAnimation("blink");
        Host.Frame(0.3f);
        Assert.Equal(0, Shown(blink.frames));

        database.PlayAnimation("cry");
        Assert.False(blink.gameObject.active);
        // cry's 0.3 s delay takes up this first step, so frame 0 is still shown; the next 0.3 s
        // passes one 0.25 s frame time and reaches frame 1.
        Host.Frame(0.3f);
        Assert.Equal(0, Shown(cry.frames));
        Host.Frame(0.3f);
        Assert.Equal(1, Shown(cry.frames));
        Assert.False(splash.active);
        // 0.9 s more passes the start of frame 2; cry does not loop, so it is expected to rest
        // there, with splash turned on by that frame's event.
        Host.Frames(3, 0.3f);
        Assert.Equal(2, Shown(cry.frames));
        Assert.True(splash.active);
        // Holding on the last frame for another 0.9 s must not fire its event again: the count
        // stays at 1.
        Host.Frames(3, 0.3f);
        Assert.Equal(1, lastFrame.count);
    }

    [Fact]
    public void ExpressionActionSwitchesTheFace()
    {
        GameObject face = Build("face");
        face.tag = "expressions";
        FacialExpressions expressions = face.AddComponent<FacialExpressions>();
        AnimatedTear idle = Tear("idle", face.transform, 2, true);
        AnimatedTear happy = Tear("happy", face.transform, 2, true);
        expressions.expressions = new[] { idle, happy };
        FacialExpressionAction action = face.AddComponent<FacialExpressionAction>();
        action.expression = "happy";
        face.active = true;
        // After one update the first listed expression, idle, shows frame 0 and happy stays
        // hidden.
        Host.Frame();
        Assert.Equal(0, Shown(idle.frames));
        Assert.False(happy.gameObject.active);

        // Switching hides idle's object and its shown frame, then starts happy from frame 0.
        action.PerformAction();
        Assert.False(idle.gameObject.active || idle.frames[0].active);
        Assert.True(happy.gameObject.active);
        Assert.Equal(0, Shown(happy.frames));
        // A name not in the list leaves the current expression, happy, on show.
        action.expression = "sulky";
        action.PerformAction();
        Assert.True(happy.gameObject.active);
    }

    [Fact]
    public void IdlesAndActionsCrossFadeTheChosenClip()
    {
        GameObject adora = Build("adora");
        Animation animation = adora.AddComponent<Animation>();
        ChainAnimation chain = adora.AddComponent<ChainAnimation>();
        // The chain's indices are 0 idle, 1 blink, 2 yawn; exit is added to the Animation but not
        // to the chain.
        chain.clips = new[] { Host.AddClip(animation, "idle", 2f), Host.AddClip(animation, "blink", 1f),
            Host.AddClip(animation, "yawn", 3f) };
        Host.AddClip(animation, "exit", 1f);
        RandomIdle idle = adora.AddComponent<RandomIdle>();
        idle.chain = chain;
        // ids name chain indices and chance pairs with them: idle gets 0 and yawn 1, which makes
        // yawn the only pick and the random choice certain.
        idle.ids = new[] { 0, 2 };
        idle.chance = new[] { 0f, 1f };
        CrossFadeAnimationAction action = adora.AddComponent<CrossFadeAnimationAction>();
        action.chain = chain;
        action.index = 1;
        adora.active = true;

        idle.PlayRandom();
        Assert.True(animation.IsPlaying("yawn"));
        action.PerformAction();
        Assert.True(animation.IsPlaying("blink"));
        // exit is not one of the chain's clips, and PlayRandom is expected to leave it playing
        // rather than cut in.
        animation.Play("exit");
        idle.PlayRandom();
        Assert.True(animation.IsPlaying("exit"));
    }

    [Fact]
    public void LoopsAndTextureScrollersMoveWithTime()
    {
        GameObject loop = Build("loop");
        LoopedAnimation looped = loop.AddComponent<LoopedAnimation>();
        looped.timeBetweenFrames = 0.4f;
        looped.frames = new[] { Build("a", loop.transform), Build("b", loop.transform), Build("c", loop.transform) };
        GameObject sky = Build("sky");
        sky.AddComponent<ScrollMainTexture>().speed = new Vector2(1f, 0.5f);
        sky.AddComponent<AnimateAurora>().speed = new Vector2(0.25f, 0f);
        Renderer skyMesh = Mesh(sky);
        GameObject hud = Build("hud");
        hud.AddComponent<HueShift>().initial = 0.25f;
        Renderer hudMesh = Mesh(hud);
        // Activated without recursion, the loop already shows frame 0 before any update.
        loop.active = true;
        Assert.Equal(0, Shown(looped.frames));
        foreach (GameObject go in new[] { sky, hud })
        {
            go.SetActiveRecursively(true);
        }
        Host.Frames(4, 0.5f);

        // Each 0.5 s update exceeds the 0.4 s frame time, and the expected index matches one step
        // per update: a, b, c, a, b ends on b (1); counting 2 s at 0.4 s per frame would give five
        // steps and c (2).
        Assert.Equal(1, Shown(looped.frames));
        // Offsets are speed times the 2 s elapsed: (1, 0.5) gives (2, 1) on the main texture, and
        // the aurora's 0.25 gives 0.5 on _DetailTex of the same material.
        Assert.Equal(2f, skyMesh.material.mainTextureOffset.x, 4);
        Assert.Equal(1f, skyMesh.material.mainTextureOffset.y, 4);
        Assert.Equal(0.5f, skyMesh.material.GetTextureOffset("_DetailTex").x, 4);
        // HueShift starts from its initial 0.25; the expected 0.45 means 0.2 was added over the 2
        // s.
        Assert.Equal(0.45f, hudMesh.material.mainTextureOffset.x, 4);
    }

    [Fact]
    public void SequencesFadeTheBackdropAndGlowsShowWhilePegsCanTakeAColour()
    {
        Boot();
        CurrentLevel.Instance.Level = "world1_level1";
        GameObject level = Build("level");
        level.AddComponent<StickyController>().enabled = false;
        level.AddComponent<AvailableBonuses>().bonuses = new Aurora.BaseBonus[0];
        ColourSequence sequence = level.AddComponent<ColourSequence>();
        sequence.sequenceLevels = new[] { new ColourSequence.SequenceLevel() };
        sequence.sequenceLevels[0].sequence = new ColourSequence.Colours[4];
        sequence.onColourCompleted = level.AddComponent<NMManualInvoker>();

        GameObject backdrop = Build("backdrop");
        backdrop.AddComponent<FadeToTargetColourInSuperMode>();
        Renderer backdropMesh = Mesh(backdrop);

        GameObject peg = Build("peg");
        SyncColourIndex index = peg.AddComponent<SyncColourIndex>();
        index.levelVisualisations = new[] { new SyncColourIndex.LevelVisualisation() };
        index.levelVisualisations[0].colour = new[] { Build("white", peg.transform) };
        GameObject glow = Host.Prefab("glow");
        glow.AddComponent<Renderer>();
        Host.AddClip(glow.AddComponent<Animation>(), "pulse", 1f);
        SyncActiveWithValidColour valid = peg.AddComponent<SyncActiveWithValidColour>();
        valid.prefab = glow;
        valid.colour = index;
        foreach (GameObject go in new[] { level, backdrop, peg })
        {
            go.SetActiveRecursively(true);
        }
        Host.Frame();
        // Child 0 is the white visualisation built above, so child 1 is the glow instance made
        // from the prefab under the peg.
        GameObject shown = peg.transform.GetChild(1).gameObject;
        Assert.True(shown.animation.IsPlaying("pulse"));
        // The glow follows the peg's colour state: hidden with its pulse stopped after Next, shown
        // again after Deactivate.
        index.Next();
        Host.Frame();
        Assert.False(shown.active || shown.animation.isPlaying);
        index.Deactivate();
        Host.Frame();
        Assert.True(shown.active);

        // The backdrop starts white; after MoveNext red falls 0.0625 in each 2 s stretch (1 to
        // 0.9375, then 0.875), a steady 1/32 per second.
        Assert.Equal(Color.white, backdropMesh.material.color);
        sequence.MoveNext();
        Host.Frames(2, 1f);
        Assert.Equal(0.9375f, backdropMesh.material.color.r, 4);
        Host.Frames(2, 1f);
        Assert.Equal(0.875f, backdropMesh.material.color.r, 4);
        // A second MoveNext and 4 s more are expected to leave green at 0.75.
        sequence.MoveNext();
        Host.Frames(4, 1f);
        Assert.Equal(0.75f, backdropMesh.material.color.g, 4);
    }

    [Fact]
    public void MarkersFollowTheBallIntoTheHudCamerasSpace()
    {
        GameObject worldCamera = Build("world camera");
        worldCamera.tag = "MainCamera";
        worldCamera.AddComponent<Camera>();
        GameObject hudCamera = Build("hud camera");
        hudCamera.tag = "HUD";
        // Only the HUD camera gets a size and position; the world camera keeps its defaults at the
        // origin.
        hudCamera.AddComponent<Camera>().orthographicSize = 10f;
        hudCamera.transform.position = new Vector3(100f, 0f, 0f);
        GameObject ball = Build("ball");
        ball.transform.position = new Vector3(2f, 1f, 10f);
        TranslateTransformBetweenCameraSpaces marker = Build("marker").AddComponent<TranslateTransformBetweenCameraSpaces>();
        // lost targets the tag Overlay, which no camera here carries, and is expected to switch
        // its own object off instead of moving.
        TranslateTransformBetweenCameraSpaces lost = Build("lost").AddComponent<TranslateTransformBetweenCameraSpaces>();
        foreach (TranslateTransformBetweenCameraSpaces translate in new[] { marker, lost })
        {
            translate.source = ball.transform;
            translate.sourceCameraTag = "MainCamera";
            translate.targetCameraTag = translate == marker ? "HUD" : "Overlay";
            translate.projectionDistance = 5f;
        }
        foreach (GameObject go in new[] { worldCamera, hudCamera, marker.gameObject, lost.gameObject })
        {
            go.active = true;
        }
        Host.Frame();
        // The ball at (2, 1, 10) is expected at (104, 2, 5): x and y come out doubled, keeping
        // their 2:1 ratio, shifted by the HUD camera's x of 100, and z is the projection distance
        // 5.
        Assert.True(Vector3.Distance(new Vector3(104f, 2f, 5f), marker.transform.position) < 0.001f);
        Assert.False(lost.gameObject.active);
    }
}
