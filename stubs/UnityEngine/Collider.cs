// Part of a stand-in for the Unity engine that lets the game's scripts run here.
using System;

namespace UnityEngine
{
    // Colliders are shapes in their transform's space (position, rotation, lossyScale),
    // used for bounds and raycasts only.
    public class Collider : Component
    {
        public Bounds bounds
        {
            get { return WorldBounds(); }
        }

        // A ray that starts inside the shape does not hit it, as in Unity.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            float distance;
            if (Intersect(ray, out distance) && distance <= maxDistance)
            {
                hitInfo = new RaycastHit(ray.GetPoint(distance), distance, this);
                return true;
            }
            hitInfo = new RaycastHit();
            return false;
        }

        internal virtual Bounds WorldBounds()
        {
            // A collider type without an override reports zero-size bounds at its position and is
            // never hit by Raycast here; Unity gives such a collider its real shape.
            return new Bounds(transform.position, Vector3.zero);
        }

        internal virtual bool Intersect(Ray ray, out float distance)
        {
            distance = 0f;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField]
        Vector3 m_Center = Vector3.zero;
        [SerializeField]
        Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override Bounds WorldBounds()
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Vector3 half = size * 0.5f;
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            Vector3 max = min * -1f;
            for (int corner = 0; corner < 8; ++corner)
            {
                Vector3 local = new Vector3(
                    center.x + ((corner & 1) == 0 ? -half.x : half.x),
                    center.y + ((corner & 2) == 0 ? -half.y : half.y),
                    center.z + ((corner & 4) == 0 ? -half.z : half.z));
                Vector3 p = t.position + t.rotation * new Vector3(local.x * scale.x, local.y * scale.y, local.z * scale.z);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }

        // Slab test in the box's own space; the ray's parameter is the same there as in the world.
        internal override bool Intersect(Ray ray, out float distance)
        {
            Transform t = transform;
            Quaternion inverse = Quaternion.Inverse(t.rotation);
            Vector3 scale = t.lossyScale;
            Vector3 o = inverse * (ray.origin - t.position);
            Vector3 d = inverse * ray.direction;
            float[] origin = { o.x / scale.x - center.x, o.y / scale.y - center.y, o.z / scale.z - center.z };
            float[] direction = { d.x / scale.x, d.y / scale.y, d.z / scale.z };
            float[] half = { size.x * 0.5f, size.y * 0.5f, size.z * 0.5f };
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            for (int i = 0; i < 3; ++i)
            {
                if (Math.Abs(direction[i]) < 1e-12f)
                {
                    if (Math.Abs(origin[i]) > half[i])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float a = (-half[i] - origin[i]) / direction[i];
                float b = (half[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            distance = near;
            return near <= far && near >= 0f;
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField]
        Vector3 m_Center = Vector3.zero;
        [SerializeField]
        float m_Radius = 0.5f;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        Vector3 WorldCenter
        {
            get
            {
                Transform t = transform;
                Vector3 scale = t.lossyScale;
                return t.position + t.rotation * new Vector3(center.x * scale.x, center.y * scale.y, center.z * scale.z);
            }
        }

        // The sphere grows with the largest axis of the scale, as in Unity.
        float WorldRadius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            }
        }

        internal override Bounds WorldBounds()
        {
            float r = WorldRadius;
            return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f);
        }

        internal override bool Intersect(Ray ray, out float distance)
        {
            Vector3 toCenter = WorldCenter - ray.origin;
            float r = WorldRadius;
            float along = Vector3.Dot(toCenter, ray.direction);
            float square = Vector3.Dot(toCenter, toCenter) - along * along;
            distance = along - (float)Math.Sqrt(Math.Max(0f, r * r - square));
            return square <= r * r && Vector3.Dot(toCenter, toCenter) > r * r && distance >= 0f;
        }
    }
}
