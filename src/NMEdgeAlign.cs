/*
 * Keeps an element's authored x position proportional to screen width. Awake records the local
 * position, and Adapt multiplies its x by projected width over design width.
 */
using UnityEngine;

[AddComponentMenu("Needs More/GUI/Resolution Adaption/Edge Align")]
public class NMEdgeAlign : MonoBehaviour
{
	Vector3 targetEdge = Vector3.zero;
		
	public void Awake()
	{
		targetEdge = transform.localPosition;
	}

	public void Start()
	{
		Adapt();
	}

	public void Adapt()
	{
		float scale = NMTargetResolution.Instance.ProjectedResolution.x / NMTargetResolution.Instance.resolution.x;

		float at = scale * targetEdge.x;
		
		Vector3 refs = transform.localPosition;
		
		refs.x = at;
		transform.localPosition = refs;
	}
}
