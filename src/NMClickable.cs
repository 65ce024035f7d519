/*
 * Relays enter and click state changes from an outside caller to subscribers. Each event method
 * records whether the state is still active, then raises the matching event with the touch.
 */
using UnityEngine;

[AddComponentMenu("Needs More/GUI/Clickable")]
public class NMClickable : MonoBehaviour
{
	public enum EventState
	{
		Began,
		Continued,
		Ended,
		NumberOf,
	}

	public delegate void StateChangedEvent(NMClickable source, EventState state, NMTouchTracker.Touch touch);

	public event StateChangedEvent OnClickedChanged;
	public event StateChangedEvent OnEnterChanged;

	// Event states.
	bool entered = false;
	bool clicked = false;

	public bool Entered{get{return entered;}}
	public bool Clicked{get{return clicked;}}

	public void EnteredEvent(EventState state, NMTouchTracker.Touch touch)
	{
		// Began and Continued both count as active; only Ended clears the flag.
		entered = state != EventState.Ended;
		if(OnEnterChanged != null)
			OnEnterChanged(this, state, touch);
	}

	public void ClickedEvent(EventState state, NMTouchTracker.Touch touch)
	{
		clicked = state != EventState.Ended;
		if(OnClickedChanged != null)
			OnClickedChanged(this, state, touch);
	}
}
