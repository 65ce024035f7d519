/*
 * Checks CALTATRO invokers and the generic NM actions by hanging a Counter action on each invoker.
 * The first test wires many invokers to one menu object and steps it through activation, timed
 * frames, direct calls, pause changes and a reactivation. The second sends collision and trigger
 * messages through a forwarder to volume invokers on a child. The third fires one invoker carrying
 * every generic action, checks the scene, then loads a scene.
 */
using System;
using System.IO;

using Xunit;

using UnityEngine;

using CALTATRO;

public class InvokerTests : SceneTest
{
    // What a scene hangs on an invoker, counting how often it was performed.
    public class Counter : BaseAction
    {
        /// <summary>
        /// Times this action was performed.
        /// </summary>
        public int count;

        public override void PerformAction()
        {
            count++;
        }
    }

    public static Counter Count(BaseInvoker invoker)
    {
        // The counter goes on the invoker's own object and is registered with AddAction.
        Counter counter = invoker.gameObject.AddComponent<Counter>();
        invoker.AddAction(counter);
        return counter;
    }

    [Fact]
    public void EachInvokerFiresOnlyWhenItsConditionHolds()
    {
        // With the platform set to iPhone and tutorial_seen set to 1, the phone, off-Android and
        // seen invokers pass. Unseen, expecting false, never fires.
        Host.Platform = RuntimePlatform.IPhonePlayer;
        PlayerPrefs.SetInt("tutorial_seen", 1);
        GameObject menu = Build("menu");

        NMLimitedManualInvoker limited = menu.AddComponent<NMLimitedManualInvoker>();
        limited.maximumUses = 2;
        Counter limitedCount = Count(limited);
        NMManualInvoker manual = menu.AddComponent<NMManualInvoker>();
        Counter manualCount = Count(manual);
        NMManualInvokerList list = menu.AddComponent<NMManualInvokerList>();
        list.slots = new NMManualInvoker[] { manual, null };

        NMTimedOneShotInvoker timed = menu.AddComponent<NMTimedOneShotInvoker>();
        timed.delay = 0.1f;
        Counter timedCount = Count(timed);
        NMEnableChangedInvoker onEnable = menu.AddComponent<NMEnableChangedInvoker>();
        Counter enableCount = Count(onEnable);
        NMEnableChangedInvoker onDisable = menu.AddComponent<NMEnableChangedInvoker>();
        onDisable.when = NMEnableChangedInvoker.Type.Disabled;
        Counter disableCount = Count(onDisable);
        NMOnFirstActivateInvoker onStart = menu.AddComponent<NMOnFirstActivateInvoker>();
        onStart.when = NMOnFirstActivateInvoker.Type.Start;
        Counter startCount = Count(onStart);
        Counter awakeCount = Count(menu.AddComponent<NMOnFirstActivateInvoker>());

        NMIfOnPlatformInvoker onPhone = menu.AddComponent<NMIfOnPlatformInvoker>();
        onPhone.target = RuntimePlatform.IPhonePlayer;
        Counter phoneCount = Count(onPhone);
        NMIfOnPlatformInvoker offAndroid = menu.AddComponent<NMIfOnPlatformInvoker>();
        offAndroid.when = NMIfOnPlatformInvoker.Type.Start;
        offAndroid.target = RuntimePlatform.Android;
        offAndroid.shouldBeOnPlatform = false;
        Counter offAndroidCount = Count(offAndroid);

        NMIfPlayerPrefsBoolInvoker seen = menu.AddComponent<NMIfPlayerPrefsBoolInvoker>();
        seen.source = new BoolFromPlayerPrefs { key = "tutorial_seen" };
        Counter seenCount = Count(seen);
        NMIfPlayerPrefsBoolInvoker unseen = menu.AddComponent<NMIfPlayerPrefsBoolInvoker>();
        unseen.when = NMIfPlayerPrefsBoolInvoker.Type.Start;
        unseen.source = new BoolFromPlayerPrefs { key = "tutorial_seen" };
        unseen.shouldBeTrue = false;
        Counter unseenCount = Count(unseen);
        OnApplicationPauseChangedInvoker pause = menu.AddComponent<OnApplicationPauseChangedInvoker>();
        Counter pauseCount = Count(pause);

        // Activation fires the enable and awake-time invokers at once; those set to Start wait for
        // the first frame.
        menu.active = true;
        Assert.Equal(new[] { 1, 1, 0, 1 }, new[] { enableCount.count, phoneCount.count, offAndroidCount.count, seenCount.count });
        Assert.Equal(new[] { 0, 1 }, new[] { startCount.count, awakeCount.count });

        // Five 0.02 s frames make 0.1 s, which does not yet fire the 0.1 s timed invoker; the next
        // five do.
        Host.Frames(5, 0.02f);
        Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { startCount.count, offAndroidCount.count, unseenCount.count, timedCount.count });
        Host.Frames(5, 0.02f);
        Assert.Equal(1, timedCount.count);

        // Three invokes of an invoker limited to two uses count twice.
        for (int i = 0; i < 3; i++)
        {
            limited.Invoke();
        }
        // Slots -1, 1 (null) and 2 (past the end) do nothing; only slot 0 reaches the manual
        // invoker.
        list.InvokeAtSlot(-1);
        list.InvokeAtSlot(1);
        list.InvokeAtSlot(2);
        list.InvokeAtSlot(0);
        Assert.Equal(2, limitedCount.count);
        Assert.Equal(1, manualCount.count);

        // Three pause changes, the last with time scale 0, count once; the time scale is restored
        // afterwards.
        Host.Pause(false);
        Host.Pause(true);
        Time.timeScale = 0f;
        Host.Pause(true);
        Assert.Equal(1, pauseCount.count);
        Time.timeScale = 1f;

        // Reactivation fires enable and disable once each and restarts the timed invoker. The
        // first-activate invokers and the phone check stay at one.
        menu.active = false;
        menu.active = true;
        Host.Frames(10, 0.02f);
        Assert.Equal(new[] { 2, 1, 1, 1, 1, 2 }, new[] { enableCount.count, disableCount.count, startCount.count,
            awakeCount.count, phoneCount.count, timedCount.count });
    }

    [Fact]
    public void CollisionsAndTriggersReachTheVolumeInvokersOnceEach()
    {
        GameObject peg = Build("peg");
        peg.AddComponent<ForwardCollisionMessages>();
        GameObject volume = Build("volume", peg.transform);
        NMCollisionVolumeEventInvoker hit = volume.AddComponent<NMCollisionVolumeEventInvoker>();
        NMCollisionVolumeEventInvoker left = volume.AddComponent<NMCollisionVolumeEventInvoker>();
        left.enterEvent = NMCollisionVolumeEventInvoker.EnterEvent.Exit;
        NMTriggerVolumeEventInvoker entered = volume.AddComponent<NMTriggerVolumeEventInvoker>();
        NMTriggerVolumeEventInvoker exited = volume.AddComponent<NMTriggerVolumeEventInvoker>();
        exited.enterEvent = NMTriggerVolumeEventInvoker.EnterEvent.Exit;
        Counter[] counts = { Count(hit), Count(left), Count(entered), Count(exited) };
        peg.SetActiveRecursively(true);

        // Before its first frame the forwarder broadcasts to its children.
        peg.SendMessage("OnTriggerEnter", null, SendMessageOptions.DontRequireReceiver);
        Assert.Equal(1, counts[2].count);

        // After the first frame, a forwarded collision reaches the volume only on the following
        // frame.
        Host.Frame();
        Collider ball = new GameObject("ball").AddComponent<SphereCollider>();
        peg.SendMessage("OnCollisionEnter", new Collision(ball, new[] { new ContactPoint(Vector3.zero, Vector3.up) }, Vector3.up),
            SendMessageOptions.DontRequireReceiver);
        Assert.Equal(0, counts[0].count);
        Host.Frame();
        Assert.Equal(new[] { 1, 0, 1, 0 }, new[] { counts[0].count, counts[1].count, counts[2].count, counts[3].count });

        // Collision exit, trigger enter and trigger exit each add one after a frame.
        peg.SendMessage("OnCollisionExit", null, SendMessageOptions.DontRequireReceiver);
        peg.SendMessage("OnTriggerEnter", ball, SendMessageOptions.DontRequireReceiver);
        peg.SendMessage("OnTriggerExit", ball, SendMessageOptions.DontRequireReceiver);
        Host.Frame();
        Assert.Equal(new[] { 1, 1, 2, 1 }, new[] { counts[0].count, counts[1].count, counts[2].count, counts[3].count });
    }

    [Fact]
    public void GenericActionsChangeTheSceneAsNamed()
    {
        GameObject stage = Build("stage");
        stage.transform.position = new Vector3(1f, 2f, 3f);
        NMManualInvoker invoker = stage.AddComponent<NMManualInvoker>();

        GameObject panel = new GameObject("panel");
        GameObject label = new GameObject("label");
        label.transform.parent = panel.transform;
        // hide deactivates only panel, leaving its child label active. show is recursive, so
        // popup's child is activated too.
        NMSetObjectsActiveAction hide = stage.AddComponent<NMSetObjectsActiveAction>();
        hide.targets = new[] { panel };
        hide.activate = false;
        GameObject popup = Build("popup");
        GameObject popupText = Build("text", popup.transform);
        NMSetObjectsActiveAction show = stage.AddComponent<NMSetObjectsActiveAction>();
        show.targets = new[] { popup };
        show.recursive = true;

        GameObject old = new GameObject("old");
        stage.AddComponent<NMDestroyObjectAction>().target = old;
        GameObject spinner = new GameObject("spinner");
        stage.AddComponent<NMDestroyObjectByNameAction>().targetName = "spinner";

        GameObject spark = Host.Prefab("spark");
        GameObject effects = new GameObject("effects");
        // The clone appears under effects at the stage's position (1, 2, 3).
        NMInstantiateObjectAction spawn = stage.AddComponent<NMInstantiateObjectAction>();
        spawn.prefab = spark;
        spawn.parent = effects.transform;

        GameObject ball = new GameObject("ball");
        Host.AddClip(ball.AddComponent<Animation>(), "idle", 1f);
        Host.AddClip(ball.animation, "wave", 1f);
        NMPlayAnimationAction wave = stage.AddComponent<NMPlayAnimationAction>();
        wave.target = ball;
        wave.animationName = "wave";

        // After Reset, the particle action plays both the stage's system and the child's.
        ParticleSystem burst = stage.AddComponent<ParticleSystem>();
        ParticleSystem glitter = Build("glitter", stage.transform).AddComponent<ParticleSystem>();
        NMPlayParticleSystemAction play = stage.AddComponent<NMPlayParticleSystemAction>();
        play.Reset();
        stage.AddComponent<NMOpenWebpageAction>().target = "http://aurora.example/more";

        GameObject music = new GameObject("music");
        stage.AddComponent<NMSetDontDestroyOnLoad>().targets = new[] { music };
        NMManualInvoker next = new GameObject("next").AddComponent<NMManualInvoker>();
        Counter nextCount = Count(next);
        stage.AddComponent<NMManuallyInvokeAction>().invoker = next;

        GameObject peg = Build("peg", stage.transform);
        Counter pegCount = Count(peg.AddComponent<NMCollisionVolumeEventInvoker>());
        // The forwarding action reaches the invoker on the direct child peg but not the one on the
        // grandchild inner.
        Counter innerCount = Count(Build("inner", peg.transform).AddComponent<NMCollisionVolumeEventInvoker>());
        stage.AddComponent<ForwardMessageToAllChildrenAction>();

        invoker.Reset();
        stage.SetActiveRecursively(true);
        Host.Frame();

        // The webpage action prints to the console. The output is captured here, and the console
        // is restored in finally even if Invoke throws.
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            invoker.Invoke();
        }
        finally
        {
            Console.SetOut(console);
        }
        Host.Frame();

        Assert.True(!panel.active && label.active && popup.active && popupText.active);
        Assert.True(old == null && spinner == null);
        GameObject clone = effects.transform.GetChild(0).gameObject;
        Assert.Equal("spark(Clone)", clone.name);
        Assert.Equal(new Vector3(1f, 2f, 3f), clone.transform.position);
        Assert.True(ball.animation.IsPlaying("wave"));
        Assert.True(burst.isPlaying && glitter.isPlaying);
        Assert.Contains("Open URL: http://aurora.example/more", printed.ToString());
        Assert.Equal(new[] { 1, 1, 0 }, new[] { nextCount.count, pegCount.count, innerCount.count });

        // Loading a registered scene destroys stage and ball but keeps music, which was marked not
        // to be destroyed on load.
        Host.RegisterScene("world_select", () => new GameObject("menu"));
        Application.LoadLevel("world_select");
        Assert.True(music != null && ball == null && stage == null);
    }
}
