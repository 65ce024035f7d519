/*
 * Contract for a per-frame raycast step; the result of Cast tells NMRaycastQueue whether to carry
 * on.
 */
using UnityEngine;

namespace CALTATRO
{
	public abstract class BaseRaycast : MonoBehaviour
	{
#region Interface

		public abstract bool Cast();

#endregion
	}
}
