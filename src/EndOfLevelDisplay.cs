/*
 * Drives the end-of-level camera from two public 0–1 amounts that are read every frame. When
 * finalFocalPoint is set, Start places this object at the camera, makes it the camera's follow
 * target, and records that start. Update then slides it toward the focal point. The main camera's
 * orthographic size is blended toward targetOrthographicSize. That size is copied to every clone
 * camera and multiplied by scale for scaledCamera.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Level/End Of Level Display")]
public class EndOfLevelDisplay : MonoBehaviour
{
    public BoundedCameraFollow boundedCamera;

    public Camera[] cloneCameras;

    public Camera scaledCamera;

    public float scale = 19f;

    public Transform finalFocalPoint;

    public float targetOrthographicSize = 16f;
    public float positionTransitionAmount = 0f;
    public float orthographicSizeTransitionAmount = 0f;

    float initialOrthographicSize;

    Vector3 initialPosition = Vector3.zero;
    public void Start()
    {
        if (finalFocalPoint != null)
        {

            transform.position = boundedCamera.transform.position;

            boundedCamera.target = this.transform;

            // Fixed origin for the blend, so positionTransitionAmount maps directly to a point on
            // the line rather than compounding frame by frame.
            initialPosition = transform.position;
        }

        // Captured once, so orthographicSizeTransitionAmount 0 restores the camera's starting
        // size.
        initialOrthographicSize = boundedCamera.camera.orthographicSize;
    }

    public void Update()
    {
        if (finalFocalPoint != null)
        {
            transform.position = Vector3.Lerp(initialPosition, finalFocalPoint.position, positionTransitionAmount);
        }

        boundedCamera.camera.orthographicSize = Mathf.Lerp(initialOrthographicSize, targetOrthographicSize, orthographicSizeTransitionAmount);

        foreach (var cam in cloneCameras)
        {
            cam.orthographicSize = boundedCamera.camera.orthographicSize;
        }

        scaledCamera.orthographicSize = boundedCamera.camera.orthographicSize * scale;
    }
}
