/*
 * Loads registered scenes additively and alone through the two load actions and the scene loader.
 * It also plays a level's intro sequence under LoadLevel and runs the quick load animation while
 * game time is nearly stopped. Scenes are factories given to Host.RegisterScene, so each test
 * builds the objects it then looks for by name, tag or layer.
 */
using Xunit;

using UnityEngine;

using static LevelScene;

public class SceneLoadingTests : SceneTest
{
    [Fact]
    public void ScenesLoadAloneOrBesideTheOldOnes()
    {
        foreach (string scene in new[] { "menu", "game" })
        {
            // Each scene builds a root named after itself with one child called container, which
            // the loader's callback later hands back.
            Host.RegisterScene(scene, () => new GameObject("container").transform.parent = new GameObject(scene).transform);
        }
        GameObject kept = new GameObject("kept");
        // Kept through loads, so a later non-additive load leaves it and its spinner in place.
        Object.DontDestroyOnLoad(kept);
        GameObject spinner = Build("spinner", kept.transform);
        kept.AddComponent<SimpleSceneLoader>().spinner = spinner;
        NMLoadSceneAction load = new GameObject("old").AddComponent<NMLoadSceneAction>();
        load.sceneName = "menu";
        load.additive = true;
        // Additive, so the old object stays beside the menu.
        load.PerformAction();
        Assert.True(GameObject.Find("menu") != null && GameObject.Find("old") != null);

        SimpleLoadScene simple = load.gameObject.AddComponent<SimpleLoadScene>();
        simple.targetScene = "game";
        simple.additive = simple.showSpinner = true;
        simple.onCompletion = Marker<NMManualInvoker>(out GameObject done);
        simple.PerformAction();
        // The spinner shows and the scene exists at once, but completion waits a frame, and on
        // that frame the spinner hides again.
        Assert.True(spinner.active && !done.active && GameObject.Find("game") != null);
        Host.Frame();
        Assert.True(!spinner.active && done.active);

        load.additive = false;
        load.PerformAction();
        // The non-additive load removes the old object and the game scene added earlier, but not
        // the kept object.
        Assert.True(GameObject.Find("old") == null && GameObject.Find("game") == null);
        Assert.True(GameObject.Find("menu") != null && GameObject.Find("kept") != null);
        GameObject container = null;
        SimpleSceneLoader.Instance.Load("game", "container", false, found => container = found);
        // The menu is gone as soon as Load is called. The callback runs only after a frame, and it
        // receives the container child of the new scene's root.
        Assert.Null(GameObject.Find("menu"));
        Host.Frame();
        Assert.Same(GameObject.Find("game").transform.GetChild(0).gameObject, container);
    }

    [Fact]
    public void LoadLevelPlaysTheIntrosInStartOrderThenReports()
    {
        Boot();
        CurrentLevel.Instance.Level = "world1_level1";
        Host.RegisterScene("world1_level1", () =>
        {
            new GameObject("backdrop").AddComponent<Renderer>().gameObject.tag = "backdrop";
            // One prop, and the level's bounds tagged with it.
            foreach (string layer in new[] { "3d_props", "world_bounds" })
            {
                GameObject prop = new GameObject(layer);
                prop.tag = "prop";
                prop.layer = LayerMask.NameToLayer(layer);
                new GameObject("peg").tag = "peg";
            }
        });
        new GameObject("resources").AddComponent<ResourceCache>();
        new GameObject("level_select");
        LoadLevel loader = Build("loader").AddComponent<LoadLevel>();
        AnimatedBackdrop backdrop = loader.backdrop = loader.gameObject.AddComponent<AnimatedBackdrop>();
        backdrop.targetTag = "backdrop";
        backdrop.frames = new[] { new Texture2D(4, 4), new Texture2D(4, 4) };
        // The scale marker is discarded, and only the loaded marker is watched.
        loader.onScaleLevel = Marker<NMManualInvoker>(out _);
        loader.onLevelLoaded = Marker<NMManualInvoker>(out GameObject loaded);
        loader.beamDetectorObject = Build("beam_detector");
        loader.loadSequenceObjects = new[] { Build("loading_props", loader.transform) };
        PropIntro props = Build("prop_intro", loader.transform).AddComponent<PropIntro>();
        props.targetTag = "prop";
        props.startOffset = 0.5f;
        ScaleUpIntro pegs = Build("peg_intro", loader.transform).AddComponent<ScaleUpIntro>();
        pegs.targetTag = "peg";
        pegs.curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        loader.introSequence = new Aurora.BaseLevelIntro[] { props, pegs };
        loader.gameObject.SetActiveRecursively(true);

        Host.Frame();
        Transform peg = GameObject.FindWithTag("peg").transform;
        Transform prop = GameObject.Find("3d_props").transform;
        Transform bounds = GameObject.Find("world_bounds").transform;
        int pegsFrom = 0, propsFrom = 0;
        // Runs up to 600 frames until the loaded marker turns on. It records the first frame the
        // peg is mid-scale and the first frame the prop sits between -32 and its rest height.
        for (int frame = 1; frame < 600 && !loaded.active; frame++)
        {
            Host.Frame();
            // The bounds share the prop tag yet never move on any frame.
            Assert.Equal(Vector3.zero, bounds.localPosition);
            pegsFrom = pegsFrom == 0 && peg.localScale.x > 0f && peg.localScale.x < 1f ? frame : pegsFrom;
            propsFrom = propsFrom == 0 && prop.localPosition.y > -32f && prop.localPosition.y < 0f ? frame : propsFrom;
        }
        Assert.True(loaded.active && loader.beamDetectorObject.active && !loader.loadSequenceObjects[0].active);
        // The props begin moving 25 to 35 frames after the pegs begin scaling, even though props
        // are listed first in the sequence.
        Assert.InRange(propsFrom - pegsFrom, 25, 35);
        // Loading the level removed the level select object.
        Assert.Null(GameObject.Find("level_select"));
        Assert.Equal(Vector3.one, peg.localScale);
        Assert.Equal(Vector3.zero, prop.localPosition);
        // The backdrop ends on its last mask frame.
        Assert.Same(backdrop.frames[1], GameObject.FindWithTag("backdrop").renderer.material.GetTexture("_MaskTex"));
    }

    [Fact]
    public void QuickLoadAnimationPlaysAtFullSpeedWhileTheGameAlmostStops()
    {
        GameObject screen = new GameObject("loading_screen");
        Host.AddClip(screen.AddComponent<Animation>(), "level_quick_loading", 1f);
        screen.AddComponent<PlayQuickLoadAnimationAction>().PerformAction();
        Host.Frames(30, 0.02f);
        Assert.Equal(0.001f, Time.timeScale);
        // Thirty frames of 0.02 seconds make 0.6 seconds, and the clip reached 0.6 although the
        // time scale is 0.001, so it advances by unscaled time.
        Assert.Equal(0.6f, screen.animation["level_quick_loading"].time, 0.001f);
    }
}
