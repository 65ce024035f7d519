using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Collect Points")]
public class CollectPointsAction : CALTATRO.BaseAction
{
	/// <summary>
	/// The number of points to add.
	/// </summary>
	public int points = 10;
	
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction ()
	{
		// The configured points are added through the shared score centre.
		ScoreCenter.Instance.AddPoints(points, false);
	}
}
