using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Collect Time")]
public class CollectTimeAction : CALTATRO.BaseAction
{
	/// <summary>
	/// The amount of time to add.
	/// </summary>
	public float time = 5;
	
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction ()
	{
		// This searches the scene on every call. With no GameRound present, the time is dropped.
		GameRound round = FindObjectOfType(typeof(GameRound)) as GameRound;
		if (round != null)
		{
			round.IncreaseTime(time);
		}
	}
}
