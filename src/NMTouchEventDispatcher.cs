/*
 * Turns one tracked touch into hover and click events on NMClickable objects. Each Cast ray-casts
 * the touch at index touchId through the source camera. It compares the clickables hit this frame
 * with the previous frame's set to send Began, Continued and Ended entered events. It also sends
 * clicked events to held, the clickable the touch began on, until the touch lifts. With no
 * touches, Escape is routed as a click to the object tagged back_button. Cast always returns true.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using CALTATRO;

[AddComponentMenu("Needs More/GUI/Touch/Event Dispatcher")]
public class NMTouchEventDispatcher : BaseRaycast
{
#region Data

	public NMTouchTracker touches;

	public Camera source;
		
	public LayerMask layer = 0;

	public int touchId = 0;

	private List< NMClickable > enteredClickables = new List< NMClickable >();

	/// <summary>
	/// A scratch set reused each frame; after the diff it holds only the newly entered clickables.
	/// </summary>
	private HashSet< NMClickable > tempEnteredClickables = new HashSet< NMClickable >();

	private NMClickable held = null;
	/// <summary>
	/// Set while Escape is held down; while it is set, touch handling is suspended.
	/// </summary>
	private NMClickable backButton = null;

#endregion

#region Unity

	public void Reset()
	{
		touches = FindObjectOfType(typeof(NMTouchTracker)) as NMTouchTracker;
	}

	/// <summary>
	/// Clears the state without sending Ended events, so clickables get no exit notice when this is
	/// disabled.
	/// </summary>
	public void OnDisable()
	{
		enteredClickables.Clear();
		tempEnteredClickables.Clear();

		held = null;
	}

#endregion

#region Interface

	public override bool Cast()
	{
		bool result = true;

		// Needs a touch at index touchId; with touchId 0, any single touch qualifies.
		if(backButton == null && touches.PressedCount > touchId)
		{
			// Cast if there is a touch
			NMTouchTracker.Touch touch = touches[touchId];

			if(touch.active)
			{
				// Clear temp every update
				tempEnteredClickables.Clear();

				Ray ray = source.ScreenPointToRay(touch.position);
				RaycastHit[] hits = Physics.RaycastAll(ray, float.MaxValue, layer);

				// Ensure nearest first
				Array.Sort(hits, (lhs, rhs) => { return (lhs.distance.CompareTo(rhs.distance)); });
				foreach(RaycastHit hit in hits)
				{
					NMClickable target = hit.collider.GetComponent< NMClickable >();
					if(target != null)
					{
						// Add all the clickables to this update
						tempEnteredClickables.Add(target);
					}

					// If there is a clickable and have not yet set the target
					if(held == null && touch.state == TouchPhase.Began)
					{
						// A hit with no clickable leaves held null, so held ends up as the nearest
						// hit that has one.
						held = target;
					}
				}

				// Remove anything we've left
				List< NMClickable > removed = new List<NMClickable >();
				// Removing from the temp set both finds the exits and leaves only new arrivals in
				// it. Exits are queued so that enteredClickables is not changed while it is being
				// enumerated.
				foreach(NMClickable clickable in enteredClickables)
				{
					bool stillEntered = tempEnteredClickables.Remove(clickable);
					if(!stillEntered)
					{
						// We've exited
						removed.Add(clickable);
					}
				}

				foreach(NMClickable clickable in removed)
				{
					// We've exited
					enteredClickables.Remove(clickable);
					clickable.EnteredEvent(NMClickable.EventState.Ended, touch);
				}

				// Stayed for those that have continued
				foreach(NMClickable clickable in enteredClickables)
				{
					// Newly entered clickables are added after this pass, so in their first frame
					// they get Began but not Continued.
					clickable.EnteredEvent(NMClickable.EventState.Continued, touch);
				}

				// Newly entered
				foreach(NMClickable clickable in tempEnteredClickables)
				{
					enteredClickables.Add(clickable);
					clickable.EnteredEvent(NMClickable.EventState.Began, touch);
				}

				if(held != null)
				{
					switch(touch.state)
					{
						case TouchPhase.Ended:
						{
							// Finish
							held.ClickedEvent(NMClickable.EventState.Ended, touch);
							held = null;
							break;
						}
						case TouchPhase.Moved:
						{
							// Moved continue on
							held.ClickedEvent(NMClickable.EventState.Continued, touch);
							break;
						}
						case TouchPhase.Stationary:
						{
							// Stationary continue on						
							held.ClickedEvent(NMClickable.EventState.Continued, touch);
							break;
						}
						case TouchPhase.Began:
						{
							// Start
							held.ClickedEvent(NMClickable.EventState.Began, touch);
							break;
						}
					}
				}
			}
			else
			{
				ExitAll();
			}
		}
		else
		{
			if(touches.PressedCount == 0)
			{
				if(backButton == null)
				{
					if(Input.GetKeyDown(KeyCode.Escape))
					{
						// Escape down sends Began with a null touch, and the matching Escape up
						// sends Ended.
						GameObject escapeObject = GameObject.FindWithTag("back_button");
						backButton = escapeObject != null ? escapeObject.GetComponent< NMClickable >() : null;
						if(backButton != null)
						{
							backButton.ClickedEvent(NMClickable.EventState.Began, null);
						}
					}
				}
				else
				{
					if(Input.GetKeyUp(KeyCode.Escape))
					{
						backButton.ClickedEvent(NMClickable.EventState.Ended, null);
						backButton = null;
					}
				}
			}

			// No touch, so ensure we're clear
			ExitAll();
		}

		return (result);
	}

	public void ExitAll()
	{		
		NMTouchTracker.Touch exitTouch = null;
		if(touches.Count > touchId)
		{
			// The touch may be missing, so clickables can receive a null touch.
			exitTouch = touches[touchId];
		}

		foreach(NMClickable clickable in enteredClickables)
		{
			// held gets only the clicked Ended below, not an entered Ended.
			if(clickable != held)
			{
				clickable.EnteredEvent(NMClickable.EventState.Ended, exitTouch);
			}
		}
		enteredClickables.Clear();

		if(held != null)
		{
			held.ClickedEvent(NMClickable.EventState.Ended, exitTouch);
			held = null;
		}
	}

#endregion
}
