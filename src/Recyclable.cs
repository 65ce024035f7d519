/*
 * Resets an object as it goes back into a pool by stopping each assigned Animation and
 * ParticleSystem, then invoking the optional uniqueChanges invoker for resets specific to that
 * object.
 */
using UnityEngine;
using CALTATRO;

[AddComponentMenu("Aurora/Recycling/Recyclable")]
public class Recyclable : MonoBehaviour
{
    public Animation[] animations;
    public ParticleSystem[] particleSystems;

	public NMManualInvoker uniqueChanges;

    public virtual void Revert()
    {
        // Null arrays and null entries are skipped, so slots may be left unassigned.
        if (animations != null)
        {
            foreach(Animation animation in animations)
            {
                if (animation != null)
                    animation.Stop();
            }
        }
        if (particleSystems != null)
        {
            foreach(ParticleSystem particlesystem in particleSystems)
            {
                if (particlesystem != null)
                    particlesystem.Stop();
            }
        }

		if (uniqueChanges != null)
		{
			uniqueChanges.Invoke();
		}

    }
}
