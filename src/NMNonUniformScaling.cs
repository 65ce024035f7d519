/*
 * On Start, sets the local x scale to projected width over design width; for example, a 3:4 screen
 * gives 360/320 = 1.125.
 */
using UnityEngine;

[AddComponentMenu("Needs More/GUI/Resolution Adaption/Non-Uniform Scaling")]
public class NMNonUniformScaling : MonoBehaviour
{
	public void Start()
	{
		Adapt();
	}

	public void Adapt()
	{
		float scale = NMTargetResolution.Instance.ProjectedResolution.x / NMTargetResolution.Instance.resolution.x;

		Vector3 refs = transform.localScale;

		refs.x = scale;
		transform.localScale = refs;
	}
}
