/*
 * Runs its raycasts in array order each frame and stops at the first one whose Cast returns false.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using CALTATRO;

[AddComponentMenu("Needs More/Raycasting/Raycast Queue")]
public class NMRaycastQueue : MonoBehaviour
{
#region Data

	public BaseRaycast[] raycasts;

#endregion

#region Unity

	public void Update()
	{
		foreach(BaseRaycast raycast in raycasts)
		{
			if(!raycast.Cast())
			{
				break;
			}
		}
	}

#endregion
}
