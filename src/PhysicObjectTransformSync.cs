/*
 * Each physics step sets the rigidbody's velocity and Z angular velocity so that, over one fixed
 * step, it would reach target's position and Z rotation. This makes the body track a transform
 * moved by other means.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Interactions/Movers/Sync Physics Transform")]
public class PhysicObjectTransformSync : MonoBehaviour
{
    public Transform target;

    public void ForceCenter()
    {
        var position = target.position - rigidbody.position;
        float angle = target.rotation.eulerAngles.z - rigidbody.rotation.eulerAngles.z;

        // Wraps the difference into -180..180 so the body turns the short way. For example, 350
        // becomes -10.
        while (angle > 180f)
        {
            angle -= 360f;
        }

        while (angle < -180f)
        {
            angle += 360f;
        }

        angle *= Mathf.Deg2Rad;

        // VelocityChange with desired minus current velocity replaces the velocity outright,
        // ignoring mass.
        rigidbody.AddForce((position / Time.fixedDeltaTime) - rigidbody.velocity, ForceMode.VelocityChange);
        rigidbody.AddTorque(Vector3.forward * ((angle) / Time.fixedDeltaTime - rigidbody.angularVelocity.z), ForceMode.VelocityChange);
    }

    public void FixedUpdate()
    {
        ForceCenter();
    }
}
