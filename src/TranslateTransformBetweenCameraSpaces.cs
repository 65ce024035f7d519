/*
 * Places this object where the source transform appears on screen to the source camera, but in the
 * target camera's world. The source position is projected to screen coordinates, turned into a ray
 * from the target camera and intersected with a plane facing that camera at projectionDistance
 * along its forward axis. Awake finds both cameras by tag and deactivates the object if either is
 * missing. Start runs one placement before the first frame update.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Utility/Translate Camera Spaces")]
public class TranslateTransformBetweenCameraSpaces : MonoBehaviour
{
    public Transform source;
    public string sourceCameraTag = string.Empty;
    public string targetCameraTag = string.Empty;
    public float projectionDistance;

    public bool DEBUG;

    Camera sourceCamera;
    Camera targetCamera;

    public void Awake()
    {
        foreach (var cam in Camera.allCameras)
        {
            // The source tag is checked first, so a camera matching both tags becomes only the
            // source. When several cameras match, the last one found wins.
            if (cam.tag == sourceCameraTag)
                sourceCamera = cam;
            else if (cam.tag == targetCameraTag)
                targetCamera = cam;
        }

        // Deactivating keeps Update from running with a null camera.
        if (sourceCamera == null || targetCamera == null)
            gameObject.active = false;

        // Logs each camera's tag with its full hierarchy path, then the chosen target camera.
        if (DEBUG && targetCamera != null)
        {
            foreach (var cam in Camera.allCameras)
            {
                string message = cam.tag;
                GetObjectPath(cam.transform, ref message, 0);
                Debug.Log(message);
            }
            string message1 = "SELECTED: " + targetCamera.tag;
            GetObjectPath(targetCamera.transform, ref message1, 0);
            Debug.Log(message1, this);
        }
    }

    public void Start()
    {
        Update();
    }

    public void Update()
    {
        // Encode into a screen space coordinate relative to the source camera
        var screenPos = sourceCamera.WorldToScreenPoint(source.position);

        // Generate a ray relative to the target camera from the screen space
        var destRay = targetCamera.ScreenPointToRay(screenPos);

        var planePoint = targetCamera.transform.position + targetCamera.transform.forward * projectionDistance;
        // Ray-plane intersection: t is the distance along the ray to the plane through planePoint
        // whose normal is the camera's forward. For a ray straight along forward from the camera
        // with projectionDistance 10, t is 10.
        float t = Vector3.Dot(planePoint - destRay.origin, targetCamera.transform.forward) / Vector3.Dot(destRay.direction, targetCamera.transform.forward);

        transform.position = destRay.origin + destRay.direction * t;
    }

    /// <summary>
    /// Recurses to the root first, so names are appended from root down, one per line, indented two
    /// spaces per depth. It returns the depth below this transform. Root then Cam gives "\nRoot\n
    /// Cam" and returns 2.
    /// </summary>
    int GetObjectPath(Transform transform, ref string message, int index)
    {
        int currentIndex = index;
        if (transform.parent != null)
            currentIndex = GetObjectPath(transform.parent, ref message, index);
        message += "\n";
        for (int i = 0; i < currentIndex; i++)
            message += "  ";
        message += transform.name;
        return currentIndex + 1;
    }
}
