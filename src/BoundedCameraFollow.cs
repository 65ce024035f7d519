/*
 * Eases the camera toward target each frame while keeping its orthographic view inside the scene's
 * LevelBounds. The view's world size is rebuilt from orthographicSize and aspect in every Update,
 * and Min and Max give the view's corners from it. LevelBounds is looked up lazily until one
 * exists.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Level/Bounded Camera Follow")]
public class BoundedCameraFollow : MonoBehaviour
{
    public Transform target;

    LevelBounds bounds;

    public float smoothingFactor = 1f;

    Vector2 resolution = Vector2.zero;
    public Vector3 Min
    {
        get
        {
            return transform.position - resolution.x * 0.5f * Vector3.right - resolution.y * 0.5f * Vector3.up;
        }
    }

    public Vector3 Max
    {
        get
        {
            return transform.position + resolution.x * 0.5f * Vector3.right + resolution.y * 0.5f * Vector3.up;
        }
    }

    public void Update()
    {
        // Orthographic size is half the view height. For example, size 5 with aspect 1.6 gives a
        // view 10 units high and 16 wide.
        resolution.y = camera.orthographicSize * 2f;
        resolution.x = resolution.y * camera.aspect;

        if (bounds == null)
        {
            bounds = FindObjectOfType(typeof(LevelBounds)) as LevelBounds;
        }

        if (target != null && bounds != null)
        {

            Vector3 current = target.position;

            current.z = transform.position.z;

            // Clamping the center inward by half the view keeps the view's edges within the
            // bounds. This needs bounds at least as large as the view.
            current.x = Mathf.Clamp(current.x, bounds.MinX + resolution.x * 0.5f, bounds.MaxX - resolution.x * 0.5f);
            current.y = Mathf.Clamp(current.y, bounds.MinY + resolution.y * 0.5f, bounds.MaxY - resolution.y * 0.5f);

            // Moves a fraction deltaTime * smoothingFactor of the remaining gap each frame, so the
            // camera eases in rather than snapping.
            transform.position = Vector3.Lerp(transform.position, current, Time.deltaTime * smoothingFactor);
        }
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;

        Gizmos.DrawWireCube(transform.position, new Vector3(resolution.x, resolution.y, 10f));
    }
}
