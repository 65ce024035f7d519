/*
 * Draws a black grid of width by height cells in the XY plane, each cellSize units square. The
 * grid starts at this object's position and extends along positive X and Y. It uses gizmos, so it
 * appears only in the editor.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Utility/Grid")]
public class Grid : MonoBehaviour
{
    public float cellSize = 2;
    public int width = 24;
    public int height = 32;

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.black;

        var a = new Vector3(0, 0, 0);
        var c = new Vector3(width * cellSize, height * cellSize, 0f);

        // Vertical lines

        for (int i = 0; i <= width; i++)
        {
            // Looping up to width inclusive draws width plus one lines, which closes the far edge.
            // Example: width 24 and cellSize 2 place lines every 2 units from x 0 to 48.
            float t = (float)i / width;

            var d = new Vector3(Mathf.Lerp(a.x, c.x, t), a.y, 0f);
            var e = new Vector3(Mathf.Lerp(a.x, c.x, t), c.y, 0f);

            Gizmos.DrawLine(transform.position + d, transform.position + e);
        }

        // Horizontal lines
        for (int i = 0; i <= height; i++)
        {
            float t = (float)i / height;

            var d = new Vector3(a.x, Mathf.Lerp(a.y, c.y, t), 0f);
            var e = new Vector3(c.x, Mathf.Lerp(a.y, c.y, t), 0f);

            Gizmos.DrawLine(transform.position + d, transform.position + e);
        }
    }
}
