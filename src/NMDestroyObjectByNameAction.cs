/*
 * Destroys the object found by name when performed, and logs the name and the lookup result on
 * every call.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Actions/Activation/Destroy By Name")]
public class NMDestroyObjectByNameAction : CALTATRO.BaseAction
{
#region Data

	public string targetName = string.Empty;

#endregion

#region Interface

	public override void PerformAction()
	{
		// GameObject.Find sees only active objects, so an inactive match counts as absent.
		GameObject target = GameObject.Find(targetName);
		Debug.Log(targetName + " : " + target);
		if(target != null)
		{
			Destroy(target);
		}
	}

#endregion
}
