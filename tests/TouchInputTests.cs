/*
 * Builds a menu camera with a touch tracker, a raycast queue and a dispatcher, then places
 * clickable boxes in front of it. Touches and keys are fed through Host to check a button's press,
 * release, drag-off and Escape handling, and a toggle's state invokers. Each touch is set before a
 * frame, and the chain reads it during that frame.
 */
using System.Collections.Generic;

using Xunit;

using UnityEngine;

using CALTATRO;

public class TouchInputTests : SceneTest
{
    /// <summary>
    /// The dispatcher's mask is 1 &lt;&lt; 8, so it only hits objects on this layer.
    /// </summary>
    const int MenuLayer = 8;

    // The menu camera with its touch chain: tracker, raycast queue, dispatcher over the menu layer.
    static Camera Menu()
    {
        GameObject input = Build("input");
        Camera camera = input.AddComponent<Camera>();
        NMTouchTracker tracker = input.AddComponent<NMTouchTracker>();
        NMTouchEventDispatcher dispatcher = input.AddComponent<NMTouchEventDispatcher>();
        dispatcher.touches = tracker;
        dispatcher.source = camera;
        dispatcher.layer = 1 << MenuLayer;
        // The queue runs the dispatcher as its only raycast.
        input.AddComponent<NMRaycastQueue>().raycasts = new BaseRaycast[] { dispatcher };
        input.active = true;
        return camera;
    }

    static GameObject Clickable(string name, Vector3 position, int layer)
    {
        GameObject go = Build(name);
        go.transform.position = position;
        go.layer = layer;
        // A box 2 units wide around the object's position, so a touch aimed at its centre hits it.
        go.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
        go.AddComponent<NMClickable>();
        return go;
    }

    static Vector2 PointAt(Camera camera, GameObject target)
    {
        // Drops the depth and keeps the screen x and y that a touch needs.
        Vector3 point = camera.WorldToScreenPoint(target.transform.position);
        return new Vector2(point.x, point.y);
    }

    [Fact]
    public void ATouchPressesAButtonAndItsReleaseFiresTheActions()
    {
        Camera camera = Menu();
        GameObject play = Clickable("play", new Vector3(-2f, 0f, 10f), MenuLayer);
        NMButton button = play.AddComponent<NMButton>();
        button.Reset();
        button.selected = Build("lit", play.transform);
        button.unselected = Build("unlit", play.transform);
        NMButtonEventInvoker invoker = play.AddComponent<NMButtonEventInvoker>();
        invoker.Reset();
        InvokerTests.Counter released = InvokerTests.Count(invoker);
        // Sits directly behind the button but on layer 0, so the dispatcher's mask leaves it out.
        GameObject behind = Clickable("behind", new Vector3(-2f, 0f, 20f), 0);
        play.SetActiveRecursively(true);
        behind.active = true;
        Host.Frame();

        Vector2 point = PointAt(camera, play);
        NMClickable clickable = play.GetComponent<NMClickable>();
        List<NMClickable.EventState> entered = new List<NMClickable.EventState>();
        clickable.OnEnterChanged += (source, state, touch) => entered.Add(state);
        Host.SetTouches(new Touch(0, point, TouchPhase.Began));
        Host.Frame();
        Assert.True(clickable.Entered && clickable.Clicked && button.Selected);
        Assert.True(button.selected.active && !button.unselected.active);
        Assert.False(behind.GetComponent<NMClickable>().Entered);
        Host.Frames(2);
        // Holding the touch fires nothing; only the release fires, on the frame after Ended is
        // set.
        Assert.Equal(0, released.count);
        Host.SetTouches(new Touch(0, point, TouchPhase.Ended));
        Host.Frame();
        Assert.Equal(1, released.count);
        Host.Frame();
        // The entered, clicked and selected states clear on the frame after the release.
        Assert.False(clickable.Entered || clickable.Clicked || button.Selected);

        // A press dragged off the button releases nothing; pressed again, the button is entered anew.
        Vector2 off = new Vector2(300f, 400f);
        entered.Clear();
        Host.SetTouches(new Touch(0, point, TouchPhase.Began));
        Host.Frame();
        // The new press reports only Began.
        Assert.Equal(new[] { NMClickable.EventState.Began }, entered.ToArray());
        Host.SetTouches(new Touch(0, off, TouchPhase.Moved));
        Host.Frame();
        Assert.False(button.Selected);
        Host.SetTouches(new Touch(0, off, TouchPhase.Ended));
        Host.Frames(2);
        // Released off the button, the count stays at 1.
        Assert.Equal(1, released.count);

        // Escape presses the back button, even after it was touched, and its release fires it.
        play.tag = "back_button";
        // This tap releases on the button and fires a second time before Escape is tried.
        Tap(point);
        Host.Frame();
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.True(button.Selected);
        Host.ReleaseKey(KeyCode.Escape);
        Host.Frame();
        // The Escape release fires a third time.
        Assert.Equal(3, released.count);
    }

    [Fact]
    public void AToggleFlipsOnEachTapAndFiresTheInvokersForItsState()
    {
        Camera camera = Menu();
        GameObject sound = Clickable("sound", new Vector3(2f, 0f, 10f), MenuLayer);
        NMToggleButton toggle = sound.AddComponent<NMToggleButton>();
        toggle.Reset();
        toggle.on = Build("on", sound.transform);
        toggle.off = Build("off", sound.transform);
        InvokerTests.Counter[] counters = new InvokerTests.Counter[3];
        foreach (NMToggleButtonEventInvoker.State state in new[] { NMToggleButtonEventInvoker.State.On,
            NMToggleButtonEventInvoker.State.Off, NMToggleButtonEventInvoker.State.Any })
        {
            NMToggleButtonEventInvoker invoker = sound.AddComponent<NMToggleButtonEventInvoker>();
            invoker.button = toggle;
            invoker.state = state;
            // Each counter is stored at its state's enum value.
            counters[(int)state] = InvokerTests.Count(invoker);
        }
        sound.active = true;
        Host.Frame();
        // The toggle starts off, showing only its off object.
        Assert.True(!toggle.on.active && toggle.off.active);

        Vector2 point = PointAt(camera, sound);
        Tap(point);
        Assert.True(toggle.Active && toggle.on.active && !toggle.off.active);
        // Turning the toggle on fires the On and Any invokers.
        Assert.Equal(new[] { 1, 0, 1 }, new[] { counters[0].count, counters[1].count, counters[2].count });

        Tap(point);
        Assert.True(!toggle.Active && !toggle.on.active && toggle.off.active);
        // Turning it off fires Off and Any, so Any has counted both flips.
        Assert.Equal(new[] { 1, 1, 2 }, new[] { counters[0].count, counters[1].count, counters[2].count });

        // A tap away from the toggle changes nothing.
        Tap(new Vector2(10f, 10f));
        Assert.False(toggle.Active);
        Assert.Equal(2, counters[2].count);
    }
}
