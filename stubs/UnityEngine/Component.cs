// Part of a stand-in for the Unity engine that lets the game's scripts run here.
namespace UnityEngine
{
    // Something attached to a GameObject. Made only by AddComponent and Instantiate.
    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool enabledCalled;
        internal bool started;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public ParticleSystem particleSystem
        {
            get { return GetComponent<ParticleSystem>(); }
        }

        /// <summary>
        /// Read-only here, while Unity's Component.tag can also be set; this getter just returns
        /// the owning object's tag.
        /// </summary>
        public string tag
        {
            get { return owner.tag; }
        }

        public T GetComponent<T>() where T : Component
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return owner.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return owner.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        internal virtual bool IsEnabled
        {
            get { return true; }
        }

        // Its messages run: on an active scene object and, for a Behaviour, enabled.
        internal bool Live
        {
            get { return !destroyed && owner.InScene && owner.active && IsEnabled; }
        }

        // The object became active in the scene (or the component was added to such an object).
        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Messages.Call(this, "Awake");
            }
            Enable();
        }

        internal void Enable()
        {
            if (awoken && !enabledCalled && Live)
            {
                enabledCalled = true;
                Messages.Call(this, "OnEnable");
            }
        }

        internal void Disable()
        {
            if (enabledCalled)
            {
                enabledCalled = false;
                Messages.Call(this, "OnDisable");
            }
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (value)
                {
                    Enable();
                }
                else
                {
                    Disable();
                }
            }
        }

        internal override bool IsEnabled
        {
            get { return m_Enabled; }
        }
    }
}
