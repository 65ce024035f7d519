// Part of a stand-in for the Unity engine that lets the game's scripts run here.
using System.Collections.Generic;

namespace UnityEngine
{
    // Position, rotation and scale relative to the parent; the world pose goes through the parents.
    public class Transform : Component
    {
        Vector3 m_LocalPosition = Vector3.zero;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;
        Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 position
        {
            get { return m_Parent is null ? m_LocalPosition : m_Parent.PointToWorld(m_LocalPosition); }
            set { m_LocalPosition = m_Parent is null ? value : m_Parent.PointToLocal(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            // Scales are multiplied axis by axis and rotation is ignored, so under a rotated
            // parent with unequal axis scales this stub gives other values than Unity, whose
            // lossyScale is taken from the full world matrix and so includes rotation. The parent
            // setter restores scale from these values too.
            get { return m_Parent is null ? m_LocalScale : Multiply(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        // Setting the parent keeps the world position, rotation and scale.
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                if (ReferenceEquals(value, m_Parent))
                {
                    return;
                }
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                Link(value);
                position = worldPosition;
                rotation = worldRotation;
                m_LocalScale = value is null ? worldScale : Divide(worldScale, value.lossyScale);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public int GetChildCount()
        {
            return children.Count;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        internal Transform Root
        {
            get
            {
                Transform root = this;
                while (!(root.m_Parent is null))
                {
                    root = root.m_Parent;
                }
                return root;
            }
        }

        // Changes the parent, keeping the local values.
        internal void Link(Transform newParent)
        {
            if (!(m_Parent is null))
            {
                m_Parent.children.RemoveAll(child => ReferenceEquals(child, this));
            }
            m_Parent = newParent;
            if (!(newParent is null))
            {
                newParent.children.Add(this);
            }
        }

        Vector3 PointToWorld(Vector3 point)
        {
            Vector3 inParent = m_LocalPosition + m_LocalRotation * Multiply(m_LocalScale, point);
            return m_Parent is null ? inParent : m_Parent.PointToWorld(inParent);
        }

        Vector3 PointToLocal(Vector3 point)
        {
            Vector3 inParent = m_Parent is null ? point : m_Parent.PointToLocal(point);
            return Divide(Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition), m_LocalScale);
        }

        static Vector3 Multiply(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        // A zero scale flattens that axis; nothing is recovered along it.
        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(Divide(a.x, b.x), Divide(a.y, b.y), Divide(a.z, b.z));
        }

        static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }
}
