/*
 * Places this object between targets[0] and targets[1] at the interpolation fraction, every frame
 * and once in Start before the first frame.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/HUD/Interpolate Between Target Locations")]
public class InterpolateBetweenTargetLocations : MonoBehaviour
{
    public float interpolation;
    public Transform[] targets;

    public void Start()
    {
        Update();
    }

    public void Update()
    {
        transform.position = Vector3.Lerp(targets[0].position, targets[1].position, interpolation);
    }
}
