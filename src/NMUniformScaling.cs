/*
 * Shrinks this object uniformly by the ratio of NMTargetResolution's projected width to its
 * resolution width, and never grows it.
 */
using UnityEngine;

[AddComponentMenu("Needs More/GUI/Resolution Adaption/Uniform Scaling")]
public class NMUniformScaling : MonoBehaviour
{
#region Interface

	public void Start()
	{
		Adapt();
	}

	public void Adapt()
	{
		// Example: a projected width of 640 against a resolution width of 1280 gives 0.5, while
		// 2560 gives 1.
		float scale = Mathf.Min(1.0f, NMTargetResolution.Instance.ProjectedResolution.x / NMTargetResolution.Instance.resolution.x);

		Vector3 scaleVector = transform.localScale;
		scaleVector = Vector3.one * scale;
		transform.localScale = scaleVector;
	}

#endregion
}
