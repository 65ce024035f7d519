/*
 * Destroys the target object when performed; an empty target does nothing, and Unity removes the
 * object at the end of the frame.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Actions/Activation/Destroy")]
public class NMDestroyObjectAction : CALTATRO.BaseAction
{
#region Data

	public GameObject target;

#endregion

#region Interface

	public override void PerformAction()
	{
		if(target != null)
		{
			Destroy(target);
		}
	}

#endregion
}
