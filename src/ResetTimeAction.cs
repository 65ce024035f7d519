using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Reset Time")]
public class ResetTimeAction : CALTATRO.BaseAction
{
	public GameRound round;
	
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction()
	{
		// round must be assigned in the inspector before this action runs.
		round.ResetTime();
	}
}
