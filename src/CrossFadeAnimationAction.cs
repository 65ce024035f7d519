using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Cross Fade Animation")]
public class CrossFadeAnimationAction : CALTATRO.BaseAction
{
	/// <summary>
	/// The chain object.
	/// </summary>
	public ChainAnimation chain;
	
	/// <summary>
	/// Index of the animation to play.
	/// </summary>
	public int index = 0;

	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction ()
	{
		// chain must be assigned, and index must be valid for that chain.
		chain.CrossFade(index);
	}
}
