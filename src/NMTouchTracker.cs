/*
 * Copies Unity's touches each frame into a new list of Touch records that other components read by
 * index.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


[AddComponentMenu("Needs More/GUI/Touch/Tracker")]
public class NMTouchTracker : MonoBehaviour
{
#region Data types

	public class Touch
	{
		public bool active = false;
		public bool pressed = false;

		public TouchPhase state = TouchPhase.Ended;

		public int id = -1;
		public Vector2 position = Vector2.zero;
	}

#endregion

#region Data

	private int pressedCount;
	private List< Touch > touches = new List< Touch >();

#endregion

#region Interface

	public int Count
	{
		get { return (touches.Count); }
	}

	public int PressedCount
	{
		get { return (pressedCount); }
	}

	/// <summary>
	/// Throws ArgumentOutOfRangeException for any index at or past Count.
	/// </summary>
	public Touch this[int i]
	{
		get { return (touches[i]); }
	}

#endregion

#region Unity

	public void Start()
	{
	}

	/// <summary>
	/// Touch objects are recreated every frame, so a reference kept from an earlier frame never
	/// updates; while the tracker is disabled, the last snapshot stays as it was.
	/// </summary>
	public void Update()
	{
		pressedCount = 0;
		touches.Clear();

		for(int i=0; i<Input.touchCount; ++i)
		{
			// Create
			Touch given = new Touch();
			
			// Store
			given.active = true;
			given.id = Input.touches[i].fingerId;
			given.position = Input.touches[i].position;
			// pressed is false only in the Ended and Canceled phases.
			given.pressed = Input.touches[i].phase != TouchPhase.Ended && Input.touches[i].phase != TouchPhase.Canceled;

			given.state = Input.touches[i].phase;

			touches.Add(given);
		}

		// Counts every touch, including touches in the Ended or Canceled phase.
		pressedCount = Count;
	}

#endregion

#region Static

	public static void EnableInput()
	{
		// Toggles every active tracker; disabling one stops its Update and freezes its snapshot.
		foreach(NMTouchTracker tracker in FindObjectsOfType(typeof(NMTouchTracker)))
		{
			tracker.enabled = true;
		}
	}

	public static void DisableInput()
	{
		foreach(NMTouchTracker tracker in FindObjectsOfType(typeof(NMTouchTracker)))
		{
			tracker.enabled = false;
		}
	}
#endregion
}
