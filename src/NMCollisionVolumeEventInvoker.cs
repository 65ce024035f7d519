/*
 * Runs its actions on one chosen collision phase. Each handler is a coroutine, which Unity accepts
 * for collision callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Needs More/Actions/Invokers/Collision Volume Event")]
public class NMCollisionVolumeEventInvoker : CALTATRO.BaseInvoker
{
#region Data types

	public enum EnterEvent
	{
		Enter,
		Stay,
		Exit
	};
	 #endregion

#region Data

	public EnterEvent enterEvent;

#endregion
 
#region Unity

	public IEnumerator OnCollisionEnter()
	{
		// Waits one frame, so the actions run on the next frame instead of inside the collision
		// callback.
		yield return null;
		if(enterEvent == EnterEvent.Enter)
		{
			DoInvoke();
		}
	}

	public IEnumerator OnCollisionStay()
	{
		yield return null;
		if(enterEvent == EnterEvent.Stay)
		{
			DoInvoke();
		}
	}

	public IEnumerator OnCollisionExit()
	{
		yield return null;
		if(enterEvent == EnterEvent.Exit)
		{
			DoInvoke();
		}
	}

#endregion
}
