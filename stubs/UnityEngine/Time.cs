// Part of a stand-in for the Unity engine that lets the game's scripts run here.
using System.Diagnostics;

namespace UnityEngine
{
    // Game time moves by the host's frame time × timeScale each frame.
    public static class Time
    {
        static float frameDelta;
        static float levelLoadTime;
        static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static bool inFixedUpdate;

        // In FixedUpdate, as in Unity, this is the fixed step.
        public static float deltaTime
        {
            get { return inFixedUpdate ? fixedDeltaTime : frameDelta; }
        }

        public static float time { get; private set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float realtimeSinceStartup
        {
            get { return (float)clock.Elapsed.TotalSeconds; }
        }

        public static float timeSinceLevelLoad
        {
            get { return time - levelLoadTime; }
        }

        public static int frameCount { get; private set; }

        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float seconds)
        {
            frameCount++;
            frameDelta = seconds * timeScale;
            time += frameDelta;
        }

        internal static void LevelLoaded()
        {
            levelLoadTime = time;
        }

        internal static void Reset()
        {
            frameDelta = 0f;
            levelLoadTime = 0f;
            inFixedUpdate = false;
            time = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            clock.Restart();
        }
    }
}
