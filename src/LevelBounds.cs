/*
 * Holds the playable rectangle as min and max corners and exposes it as separate edges, a Rect, a
 * center and a size. Each edge setter calls Resize, which re-centers the transform on the
 * rectangle so the GameObject follows the bounds. The gizmo draws the outline in the XY plane at z
 * 0.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Level/Bounds")]
public class LevelBounds : MonoBehaviour
{
    public Vector2 min = Vector2.zero;
    public Vector2 max = Vector2.zero;

    public float MinY
    {
        get { return min.y; }
        set { min.y = value; Resize(); }
    }

    public float MaxY
    {
        get { return max.y; }
        set { max.y = value; Resize(); }
    }

    public float MinX
    {
        get { return min.x; }
        set { min.x = value; Resize(); }
    }

    public float MaxX
    {
        get { return max.x; }
        set { max.x = value; Resize(); }
    }

    public Vector3 Center
    {
        // Keeps the transform's own z, so Resize moves the object only in X and Y.
        get { return new Vector3(Mathf.Lerp(MinX, MaxX, 0.5f), Mathf.Lerp(MinY, MaxY, 0.5f), transform.position.z); }
    }

    public Vector3 Size
    {
        get { return new Vector3(MaxX - MinX, MaxY - MinY, 15f); }
    }

    public Rect Bounds
    {
        get { return new Rect(MinX, MinY, MaxX - MinX, MaxY - MinY); }
        // Each assignment goes through an edge setter, so setting Bounds re-centers the transform
        // four times. The last call leaves it at the final center.
        set { MinY = value.yMin; MinX = value.xMin; MaxY = value.yMax; MaxX = value.xMax; }
    }

    public void Resize()
    {
        transform.position = Center;
    }

    public void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;

        var bl = Vector3.right * MinX + Vector3.up * MinY;
        var br = Vector3.right * MaxX + Vector3.up * MinY;
        var tr = Vector3.right * MaxX + Vector3.up * MaxY;
        var tl = Vector3.right * MinX + Vector3.up * MaxY;

        Gizmos.DrawLine(bl, br);
        Gizmos.DrawLine(br, tr);
        Gizmos.DrawLine(tr, tl);
        Gizmos.DrawLine(tl, bl);
    }
}
