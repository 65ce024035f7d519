// Part of a stand-in for the Unity engine that lets the game's scripts run here.
namespace UnityEngine
{
    // Built by the host, which plays the engine's collision detection.
    public class Collision
    {
        public Collision(Collider collider, ContactPoint[] contacts, Vector3 impactForceSum)
        {
            this.collider = collider;
            this.contacts = contacts;
            this.impactForceSum = impactForceSum;
        }

        public Collider collider { get; }
        public ContactPoint[] contacts { get; }
        public Vector3 impactForceSum { get; }
    }

    public struct ContactPoint
    {
        public ContactPoint(Vector3 point, Vector3 normal)
        {
            this.point = point;
            this.normal = normal;
        }

        public Vector3 point { get; }
        public Vector3 normal { get; }
    }
}
