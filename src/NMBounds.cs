using UnityEngine;

[AddComponentMenu("Needs More/Layout/Bounds")]
public class NMBounds : MonoBehaviour
{
#region Data

	// Width of the asset, in its own units
	public float width = 1.0f;

#endregion

#region Interface

	public float Width
	{
		get { return (width); }
	}

#endregion
}
