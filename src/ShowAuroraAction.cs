/*
 * Shows the next aurora on auroraBorealis, passing the aurora name of the pocket's current ball.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Show Aurora")]
public class ShowAuroraAction : CALTATRO.BaseAction
{
	public AuroraBorealis auroraBorealis;
	public Pocket pocket;
	
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction()
	{
		auroraBorealis.ShowNext(pocket.Current.auroraName);
	}
}
