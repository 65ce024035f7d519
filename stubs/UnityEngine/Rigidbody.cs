// Part of a stand-in for the Unity engine that lets the game's scripts run here.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    // Moved by Physics.Step each physics step; forces change the velocities at once.
    public class Rigidbody : Component
    {
        [SerializeField]
        float m_Mass = 1f;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = value; }
        }

        public Vector3 position { get { return transform.position; } }
        public Quaternion rotation { get { return transform.rotation; } }

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += Change(force, mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += Change(torque, mode);
        }

        Vector3 Change(Vector3 amount, ForceMode mode)
        {
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
            {
                amount *= Time.fixedDeltaTime;
            }
            if (mode == ForceMode.Force || mode == ForceMode.Impulse)
            {
                amount /= mass;
            }
            return amount;
        }

        /// <summary>
        /// No gravity, drag or angular drag is applied here, while a default Unity body falls under
        /// gravity.
        /// </summary>
        internal void Step(float dt)
        {
            if (angularVelocity.magnitude > maxAngularVelocity)
            {
                angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            }
            transform.position += velocity * dt;
            transform.rotation = Quaternion.FromRotationVector(angularVelocity * dt) * transform.rotation;
        }
    }
}
