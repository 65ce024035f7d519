using UnityEngine;

using CALTATRO;

[AddComponentMenu("Needs More/Actions/Activation/Instantiate")]
public class NMInstantiateObjectAction : BaseAction
{
#region Data

	public GameObject prefab;
	public Transform parent;

#endregion

#region Unity

	public override void PerformAction()
	{
		// Instantiate the prefab at this location
		GameObject child = Instantiate(prefab, transform.position, transform.rotation) as GameObject;

		// Mark as a child of the target is we've set one
		if(parent != null)
		{
			// Setting parent keeps the world position and rotation, so the spawn point is
			// preserved.
			child.transform.parent = parent;
		}
	}

#endregion
}
