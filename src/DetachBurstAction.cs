/*
 * Moves the object tagged burst up one level, reparenting it to its grandparent.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Detach Burst")]
public class DetachBurstAction : CALTATRO.BaseAction
{
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction ()
	{
		GameObject burst = GameObject.FindGameObjectWithTag("burst");
		if (burst != null)
		{
			burst.transform.parent = burst.transform.parent.parent;
		}
	}
}
