using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Ball Ready")]
public class BallReadyAction : CALTATRO.BaseAction
{
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction ()
	{
		// tell pocket to see if its ball is ready to spawn
		Pocket pocket = StickyController.Instance.pocket;
		// If the controller has no pocket assigned, this does nothing.
		if (pocket != null)
		{
			pocket.BallEntered();
		}
	}
}
