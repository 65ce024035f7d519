using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Spawn Ready")]
public class SpawnReadyAction : CALTATRO.BaseAction
{
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction ()
	{
		// tell pocket to see if its ball is ready to spawn
		Pocket pocket = StickyController.Instance.pocket;
		// Without a registered pocket, the spawn-ready signal is dropped.
		if (pocket != null)
		{
			pocket.SpawnReady();
		}
	}
}
