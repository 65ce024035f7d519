/*
 * Each frame copies the target's local position onto this transform, scaled by scaling; a scaling
 * of 0.5 halves it.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Utility/Clone Local Position")]
public class CloneLocalPosition : MonoBehaviour
{
    public Transform target;
    public float scaling = 1.0f;

    public void Update()
    {
        transform.localPosition = target.localPosition * scaling;
    }
}
