/*
 * When performed, sets each target's active state, either on the object alone or, with recursive
 * set, on the object and all its children.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Actions/Activation/Set Active")]
public class NMSetObjectsActiveAction : CALTATRO.BaseAction
{
#region Data

	public GameObject[] targets;

	public bool activate = true;
	public bool recursive = false;

#endregion

#region Interface

	public override void PerformAction()
	{
		foreach(GameObject obj in targets)
		{
			if(recursive)
			{
				obj.SetActiveRecursively(activate);
			}
			else
			{
				obj.active = activate;
			}
		}
	}

#endregion
}
