/*
 * Draws a solid sphere gizmo of the given radius at this object's position.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Gizmos/Sphere")]
public class DrawSphereGizmo : MonoBehaviour
{
	public Color colour = Color.red;
	public float radius = 1.0f;

	public void OnDrawGizmos()
	{
		Gizmos.color = colour;
		Gizmos.DrawSphere(transform.position, radius);
	}
}
