/*
 * Draws a wire cube gizmo at this object's position, sized by its local scale.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Gizmos/Wire Cube")]
public class DrawWireCubeGizmo : MonoBehaviour
{
	public Color colour = Color.red;

	public void OnDrawGizmos()
	{
		Gizmos.color = colour;
		Gizmos.DrawWireCube(transform.position, transform.localScale);
	}
}
