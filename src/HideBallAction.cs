/*
 * Calls HideBall on StickyController's current pocket; it does nothing when no pocket is set.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Hide Ball")]
public class HideBallAction : CALTATRO.BaseAction
{
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction ()
	{
		Pocket pocket = StickyController.Instance.pocket;
		if (pocket != null)
		{
			pocket.HideBall();
		}
	}
}
