/*
 * When performed, searches the scene for an AuroraBeamTracker with FindObjectOfType and only
 * checks the result for null.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Refill Energy")]
public class RefillEnergyBarAction : CALTATRO.BaseAction
{
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction ()
	{
		AuroraBeamTracker tracker = FindObjectOfType(typeof(AuroraBeamTracker)) as AuroraBeamTracker;
		if (tracker != null)
		{
		}
	}
}
