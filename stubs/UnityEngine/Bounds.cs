// Part of a stand-in for the Unity engine that lets the game's scripts run here.
namespace UnityEngine
{
    /// <summary>
    /// Holds only min and max, read-only; Unity's Bounds also has center, size and extents.
    /// </summary>
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            min = center - size * 0.5f;
            max = center + size * 0.5f;
        }

        public Vector3 min { get; }
        public Vector3 max { get; }
    }
}
