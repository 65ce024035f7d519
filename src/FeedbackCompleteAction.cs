using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Feedback Complete Action")]
public class FeedbackCompleteAction : CALTATRO.BaseAction
{
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction ()
	{
		FeedbackComplete();
	}
	
	/// <summary>
	/// Indicates that feedback has completed and that the shader should stop animating.
	/// </summary>
	public void FeedbackComplete()
	{
		// This object's animation is stopped before the sparkle effect is told that feedback
		// ended.
		animation.Stop();
		Sparkle.Instance.FeedbackComplete();
	}
}
