// Part of a stand-in for the Unity engine that lets the game's scripts run here.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random source = new System.Random();

        internal static void Seed(int seed)
        {
            // The same seed gives other numbers than Unity's generator.
            source = new System.Random(seed);
        }

        // In [0, 1], both ends included.
        public static float value
        {
            get { return (float)(source.Next(int.MaxValue) / (double)(int.MaxValue - 1)); }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // max is excluded (min when max <= min).
        public static int Range(int min, int max)
        {
            return max > min ? source.Next(min, max) : min;
        }
    }
}
