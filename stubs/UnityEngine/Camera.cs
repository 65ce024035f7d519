// Part of a stand-in for the Unity engine that lets the game's scripts run here.
using System.Collections.Generic;

namespace UnityEngine
{
    // An orthographic camera: it sees orthographicSize world units above and below its
    // centre, and that times the screen's aspect to either side.
    public class Camera : Behaviour
    {
        [SerializeField]
        float m_OrthographicSize = 5f;

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        public float aspect
        {
            get { return Screen.width / (float)Screen.height; }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> cameras = new List<Camera>();
                foreach (Object found in Object.FindObjectsOfType(typeof(Camera)))
                {
                    Camera camera = (Camera)found;
                    if (camera.enabled)
                    {
                        cameras.Add(camera);
                    }
                }
                return cameras.ToArray();
            }
        }

        // Screen pixels from (0, 0) at the bottom left; the ray starts on the camera's plane.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float across = (position.x / Screen.width * 2f - 1f) * orthographicSize * aspect;
            float upward = (position.y / Screen.height * 2f - 1f) * orthographicSize;
            Quaternion rotation = transform.rotation;
            return new Ray(transform.position + rotation * new Vector3(across, upward, 0f), rotation * Vector3.forward);
        }

        // z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(
                (local.x / (orthographicSize * aspect) + 1f) * 0.5f * Screen.width,
                (local.y / orthographicSize + 1f) * 0.5f * Screen.height,
                local.z);
        }
    }
}
