/*
 * Calls PartyReady on StickyController's current pocket, skipping the call when no pocket is set.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Party Ready")]
public class PartyReadyAction : CALTATRO.BaseAction
{
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction ()
	{
		Pocket pocket = StickyController.Instance.pocket;
		if (pocket != null)
		{
			pocket.PartyReady();
		}
	}
}
