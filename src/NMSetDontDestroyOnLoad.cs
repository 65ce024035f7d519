/*
 * When performed, marks each target object to survive scene loads; an empty targets array does
 * nothing.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Actions/Activation/Set Don't Destroy On Load")]
public class NMSetDontDestroyOnLoad : CALTATRO.BaseAction
{
#region Data

	public GameObject[] targets;

#endregion

#region Interface

	public override void PerformAction()
	{
		foreach(GameObject obj in targets)
		{
			DontDestroyOnLoad(obj);
		}
	}

#endregion
}
