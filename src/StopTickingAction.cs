/*
 * Stops ticking on the GameRound assigned in the inspector.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Stop Ticking")]
public class StopTickingAction : CALTATRO.BaseAction
{
	public GameRound round;
	
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction()
	{
		round.StopTicking();
	}
}
