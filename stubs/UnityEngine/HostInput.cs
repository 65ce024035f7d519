// Part of a stand-in for the Unity engine that lets the game's scripts run here:
// the host's side of input and the screen.
namespace UnityEngine
{
    public static partial class Host
    {
        // The touches the next frame sees. After that frame ended or cancelled touches are
        // gone and the others are stationary, until set again.
        public static void SetTouches(params Touch[] touches)
        {
            Input.current.Clear();
            Input.current.AddRange(touches);
        }

        // GetKeyDown is true during the next frame only.
        public static void PressKey(KeyCode key)
        {
            Input.down.Add(key);
        }

        // GetKeyUp is true during the next frame only.
        public static void ReleaseKey(KeyCode key)
        {
            Input.up.Add(key);
        }

        public static void SetAcceleration(Vector3 acceleration)
        {
            Input.acceleration = acceleration;
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void Seed(int seed)
        {
            Random.Seed(seed);
        }

        static void ResetInput()
        {
            // Each run here starts from the same seed; Unity seeds its generator differently each
            // run.
            Random.Seed(0);
            Input.current.Clear();
            Input.down.Clear();
            Input.up.Clear();
            Input.acceleration = Vector3.zero;
            SetScreen(320, 480);
        }
    }
}
