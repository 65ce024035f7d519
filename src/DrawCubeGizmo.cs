/*
 * Draws a solid cube gizmo at this object's position, sized by its local scale.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Gizmos/Cube")]
public class DrawCubeGizmo : MonoBehaviour
{
	public Color colour = Color.red;

	public void OnDrawGizmos()
	{
		Gizmos.color = colour;
		Gizmos.DrawCube(transform.position, transform.localScale);
	}
}
