using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Facial Expression")]
public class FacialExpressionAction : CALTATRO.BaseAction
{
	/// <summary>
	/// The expression.
	/// </summary>
	public string expression = "idle";
	
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction ()
	{
		// The expression name is passed as it stands. It defaults to idle.
		FacialExpressions.Instance.Play(expression);
	}
}
