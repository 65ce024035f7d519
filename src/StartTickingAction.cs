/*
 * Starts ticking on the GameRound assigned in the inspector.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Start Ticking")]
public class StartTickingAction : CALTATRO.BaseAction
{
	public GameRound round;
	
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction()
	{
		round.StartTicking();
	}
}
