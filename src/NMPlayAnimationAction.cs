/*
 * Plays the named clip on the target's legacy Animation component; an empty target does nothing.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Actions/Animation/Play")]
public class NMPlayAnimationAction : CALTATRO.BaseAction
{
#region Data

	public GameObject target;
	public string animationName = string.Empty;

#endregion

#region Interface

	public override void PerformAction()
	{
		if(target != null)
		{
			target.animation.Play(animationName);
		}
	}

#endregion
}
