/*
 * Sets the source's x coordinate to the point a fraction interpolation of the way from its
 * starting x to target every frame, leaving y and z alone; a gizmo sphere marks the target.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Ball/Adora/Head To Target X")]
public class HeadToTargetX : MonoBehaviour
{
	public Transform source;
	public float target;
	public float interpolation;
	private float start;

	public void Start()
	{
		start = source.position.x;
	}
	
	public void Update()
	{
		Vector3 position = source.position;
		position.x = Mathf.Lerp(start, target, interpolation);
		source.position = position;
	}
	
	public void OnDrawGizmos()
	{
		Vector3 position = source.position;
		position.x = target;
		
		if (enabled)
		{
			Gizmos.color = Color.red;
		}
		Gizmos.DrawSphere(position, 0.5f);
	}
}
