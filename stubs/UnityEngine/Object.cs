// Part of a stand-in for the Unity engine that lets the game's scripts run here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // The base of everything the engine keeps. As in Unity, a destroyed object equals null
    // and converts to false.
    public class Object
    {
        string m_Name = string.Empty;
        internal bool destroyed;

        public string name
        {
            get { return this is Component component ? component.gameObject.name : m_Name; }
            set
            {
                if (this is Component component)
                {
                    component.gameObject.name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (ReferenceEquals(o, null) && !ReferenceEquals(other, null))
            {
                return false;
            }
            return this == o;
        }

        /// <summary>
        /// This stub hashes by reference, while Unity returns the object's instance ID; in both, a
        /// destroyed object keeps its hash even though it then equals null.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            Host.Destroy(obj);
        }

        // Takes effect at once.
        public static void DestroyImmediate(Object obj)
        {
            Host.DestroyNow(obj);
        }

        public static Object Instantiate(Object original)
        {
            return Cloning.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloning.Instantiate(original, true, position, rotation);
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        // Active scene objects only (not prefabs), and the components on them.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Host.objects)
            {
                if (!go.InScene || !go.active)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component component in go.components)
                {
                    if (type.IsInstanceOfType(component))
                    {
                        found.Add(component);
                    }
                }
            }
            return found.ToArray();
        }

        // Keeps the object's GameObject (a root) through Application.LoadLevel.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (target is Component component)
            {
                go = component.gameObject;
            }
            if (!ReferenceEquals(go, null))
            {
                go.keepOnLoad = true;
            }
        }

        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }
    }
}
