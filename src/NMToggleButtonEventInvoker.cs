/*
 * Invoker that fires when the assigned toggle button changes, optionally only when it turns on or
 * off; Reset defaults the button to the one on this object, and the handler is attached only while
 * enabled.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Actions/Invokers/Toggle Button Changed")]
[RequireComponent(typeof(NMToggleButton))]
public class NMToggleButtonEventInvoker : CALTATRO.BaseInvoker {
	public enum State {
		On,
		Off,
		Any
	}

	public NMToggleButton button = null;

	public State state = State.Any;

	public override void Reset () {
		base.Reset ();
		button = GetComponent<NMToggleButton>();
	}

	public void OnEnable () {
		button.OnToggleChanged += HandleButtonOnToggleChanged;
	}

	public void OnDisable() {
		button.OnToggleChanged -= HandleButtonOnToggleChanged;
	}

	void HandleButtonOnToggleChanged (NMToggleButton source, NMTouchTracker.Touch touch) {
		
		// Any fires on every change; On and Off require the button's Active flag to match.
		bool isRelevent = source.Active && state == State.On;
		isRelevent |= !source.Active && state == State.Off;
		isRelevent |= state == State.Any;
		
		if (isRelevent) {
			DoInvoke();
		}
	}
}
