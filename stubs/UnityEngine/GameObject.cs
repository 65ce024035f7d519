// Part of a stand-in for the Unity engine that lets the game's scripts run here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Unity 3 activation: `active` is the object's own flag, whatever its parents' flags.
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly Transform m_Transform;
        bool m_Active = true;
        internal bool prefab;
        internal bool keepOnLoad;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            m_Transform = (Transform)Attach(typeof(Transform));
            Host.objects.Add(this);
        }

        public string tag { get; set; }

        /// <summary>
        /// Any int is kept as the layer here, while Unity only accepts layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        // Activating wakes the components (Awake the first time, then OnEnable); deactivating
        // calls OnDisable and stops the object's coroutines.
        public bool active
        {
            get { return m_Active; }
            set
            {
                if (m_Active == value)
                {
                    return;
                }
                m_Active = value;
                if (!InScene)
                {
                    return;
                }
                foreach (Component component in components.ToArray())
                {
                    if (value && m_Active)
                    {
                        component.Wake();
                    }
                    else if (!value)
                    {
                        component.Disable();
                    }
                }
                if (!value)
                {
                    Host.StopCoroutines(this);
                }
            }
        }

        internal void SetActiveFlag(bool value)
        {
            m_Active = value;
        }

        // In the scene: not destroyed and not part of a prefab.
        internal bool InScene
        {
            get { return !destroyed && !m_Transform.Root.gameObject.prefab; }
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in m_Transform.children.ToArray())
            {
                child.gameObject.SetActiveRecursively(state);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            // Only the first type of each RequireComponent attribute is added here, while Unity
            // also adds the second and third types that the attribute can name.
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            Component component = Attach(type);
            if (InScene && m_Active)
            {
                component.Wake();
            }
            return component;
        }

        // Makes the component and attaches it, without messages.
        internal Component Attach(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            components.Add(component);
            return component;
        }

        Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        // Depth first through the active objects.
        public T GetComponentInChildren<T>() where T : Component
        {
            T[] found = GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Tree())
            {
                if (includeInactive || go.m_Active)
                {
                    foreach (Component component in go.components)
                    {
                        if (component is T t)
                        {
                            found.Add(t);
                        }
                    }
                }
            }
            return found.ToArray();
        }

        // This object and its descendants, depth first.
        internal List<GameObject> Tree()
        {
            List<GameObject> tree = new List<GameObject>();
            AddTree(tree);
            return tree;
        }

        void AddTree(List<GameObject> tree)
        {
            tree.Add(this);
            foreach (Transform child in m_Transform.children)
            {
                child.gameObject.AddTree(tree);
            }
        }

        // Calls the method of that name on every script of the object that has one (with one
        // parameter or none), if the object is active.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Messages.Send(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // SendMessage to the object and all its descendants.
        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in Tree())
            {
                received |= Messages.Send(go, methodName, null);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        // Find and the tag searches see active scene objects only.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.objects)
            {
                // Names are compared whole here, so a path such as "Parent/Child", which Unity's
                // Find follows through the hierarchy, only matches an object with that exact name.
                if (go.name == name && go.InScene && go.m_Active)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined just gives an empty array here (and so null from the
            // single-object searches), while Unity throws for a tag the project does not define.
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Host.objects)
            {
                if (go.tag == tag && go.InScene && go.m_Active)
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }
    }
}
