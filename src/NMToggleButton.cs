/*
 * A two-state button driven by an NMClickable. A press that begins on the button and ends without
 * the pointer leaving flips active, shows on or off to match, and raises OnToggleChanged. Because
 * Show runs on enable and in every Update, the visuals also follow active when it is set from
 * outside.
 */
using UnityEngine;

[RequireComponent(typeof(NMClickable))]
[AddComponentMenu("Needs More/GUI/Toggle Button")]
public class NMToggleButton : MonoBehaviour
{
#region Data

	// Visual representation of the states.
	public GameObject on;
	public GameObject off;

	public bool active = false;

	public NMClickable clickable;

	bool pressed = false;

#endregion

#region Interface

	public delegate void ToggleChangedEvent(NMToggleButton source, NMTouchTracker.Touch touch);
	public event ToggleChangedEvent OnToggleChanged;

	public bool Active
	{
		get { return (active); }
	}

#endregion

#region Unity

	public void Reset()
	{
		// Unity calls Reset in the editor when the component is added or reset; it fills clickable
		// from the required NMClickable.
		clickable = GetComponent< NMClickable >();
	}

	public void OnEnable()
	{
		// A press begun before the button was disabled does not carry over into the next enable.
		pressed = false;
		Show();
		// These subscriptions are paired with the removals in OnDisable, so a disabled button
		// ignores clicks.
		clickable.OnClickedChanged += HandleClickableOnClickedChanged;
		clickable.OnEnterChanged += HandleClickableOnEnterChanged;
	}

	public void OnDisable()
	{
		clickable.OnClickedChanged -= HandleClickableOnClickedChanged;
		clickable.OnEnterChanged -= HandleClickableOnEnterChanged;
	}

	public void Update()
	{
		// Make sure the visual states are right.
		Show();
	}

#endregion

#region Implementation

	void Show()
	{
		// Each object is switched only when its state differs, so calling Show every frame does
		// not re-activate the hierarchies.
		if(on != null && on.active != active)
		{
			on.SetActiveRecursively(active);
		}

		if(off != null && off.active == active)
		{
			off.SetActiveRecursively(!active);
		}
	}

	// Flip on release, if the press started on us.
	void HandleClickableOnClickedChanged(NMClickable source, NMClickable.EventState state, NMTouchTracker.Touch touch)
	{
		switch(state)
		{
		case NMClickable.EventState.Began:
			pressed = true;
			break;

		case NMClickable.EventState.Ended:
			if(pressed)
			{
				pressed = false;
				active = !active;
				Show();

				if(OnToggleChanged != null)
					OnToggleChanged(this, touch);
			}
			break;
		}
	}

	// If the hand goes away, the press is dropped.
	void HandleClickableOnEnterChanged(NMClickable source, NMClickable.EventState state, NMTouchTracker.Touch touch)
	{
		if(state == NMClickable.EventState.Ended)
		{
			pressed = false;
		}
	}

#endregion
}
