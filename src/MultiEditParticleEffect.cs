/*
 * Collects every ParticleSystem under this object, including inactive ones, into systems when the
 * component is added or reset in the editor.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Utility/Multi-Edit Particle Effect")]
public class MultiEditParticleEffect : MonoBehaviour
{
    public ParticleSystem[] systems;

    public void Reset()
    {
        systems = GetComponentsInChildren<ParticleSystem>(true);
    }
}
