// Part of a stand-in for the Unity engine that lets the game's scripts run here.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public struct Touch
    {
        public Touch(int fingerId, Vector2 position, TouchPhase phase)
        {
            this.fingerId = fingerId;
            this.position = position;
            this.phase = phase;
        }

        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // What the host set: the touches, the device's acceleration and the keys pressed or released this frame.
    public static class Input
    {
        internal static List<Touch> current = new List<Touch>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> up = new HashSet<KeyCode>();

        public static Vector3 acceleration { get; internal set; }

        public static int touchCount
        {
            get { return current.Count; }
        }

        public static Touch[] touches
        {
            get { return current.ToArray(); }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        // After a frame, as on a device: ended touches are gone, the others stay still.
        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            current.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < current.Count; ++i)
            {
                Touch t = current[i];
                t.phase = TouchPhase.Stationary;
                current[i] = t;
            }
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 320;
        public static int height { get; internal set; } = 480;
    }
}
