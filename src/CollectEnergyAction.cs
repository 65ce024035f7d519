using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Collect Energy")]
public class CollectEnergyAction : CALTATRO.BaseAction
{
	/// <summary>
	/// The energy to add.
	/// </summary>
	public float energy = 10;
	
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction ()
	{
		// This searches the whole scene on every call and gets null when no tracker exists.
		AuroraBeamTracker tracker = FindObjectOfType(typeof(AuroraBeamTracker)) as AuroraBeamTracker;
		if (tracker != null)
		{
		}
	}
}
