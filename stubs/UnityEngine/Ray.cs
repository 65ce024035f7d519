// Part of a stand-in for the Unity engine that lets the game's scripts run here.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 start;
        Vector3 heading;

        public Ray(Vector3 origin, Vector3 direction)
        {
            start = origin;
            heading = direction.normalized;
        }

        /// <summary>
        /// In this stub origin and direction are read-only; Unity's Ray lets both be set.
        /// </summary>
        public Vector3 origin { get { return start; } }
        public Vector3 direction { get { return heading; } }

        public Vector3 GetPoint(float distance)
        {
            return start + heading * distance;
        }
    }

    public struct RaycastHit
    {
        internal RaycastHit(Vector3 point, float distance, Collider collider)
        {
            this.point = point;
            this.distance = distance;
            this.collider = collider;
        }

        public Vector3 point { get; }
        public float distance { get; }
        public Collider collider { get; }
    }
}
