using UnityEngine;

[RequireComponent(typeof(NMClickable))]
[AddComponentMenu("Needs More/GUI/Button")]
public class NMButton : MonoBehaviour
{
	// Visual representation of the states.
	public GameObject selected;
	public GameObject unselected;

	bool isSelected = false;
	/// <summary>
	/// The setter keeps the visuals in step: selected is active exactly when isSelected, unselected
	/// exactly when not. Each is touched only when it disagrees, so calling it every frame is
	/// cheap.
	/// </summary>
	public bool Selected{get{return isSelected;}set{isSelected = value;

		if(selected != null && selected.active != isSelected)
		{
			selected.SetActiveRecursively(isSelected);
		}

		if(unselected != null && unselected.active == isSelected)
		{
			unselected.SetActiveRecursively(!isSelected);
		}
	}}

	public delegate void ButtonReleasedEvent(NMButton source, NMTouchTracker.Touch touch);
	public event ButtonReleasedEvent OnButtonReleased;

	public NMClickable clickable;

	public void Reset()
	{
		clickable = GetComponent<NMClickable>();
	}

	public void OnEnable()
	{
		Selected = false;
		// Paired with OnDisable so a disabled button gets no events; clickable must be set, which
		// Reset does.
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
		// Make sure the vis, components are right.
		Selected = isSelected;
	}

	// Set our visual state to selected, if we entered.
	void HandleClickableOnClickedChanged (NMClickable source, NMClickable.EventState state, NMTouchTracker.Touch touch)
	{
		switch(state)
		{
		case NMClickable.EventState.Began:
			Selected = true;
			break;
		
		case NMClickable.EventState.Ended: // Execute a callback, if we go back to unselected.
			// The release fires only if the press began here and wasn't cancelled by leaving.
			if(Selected && OnButtonReleased != null)
				OnButtonReleased(this, touch);
			
			Selected = false;
			break;
		}
	}

	// If the hand goes away, we need to make sure we don't get stuck.
	void HandleClickableOnEnterChanged (NMClickable source, NMClickable.EventState state, NMTouchTracker.Touch touch)
	{
		// Leaving while pressed deselects, so the later Ended click fires no release.
		if(Selected)
		{
			switch(state)
			{
			case NMClickable.EventState.Ended:
				Selected = false;
				break;
			}
		}
	}
}
