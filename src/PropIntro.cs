/*
 * Raises props from below during the level-load intro. Setup skips targets on the "world_bounds"
 * layer, stores each remaining target's local position, lowers it by initialY and stops its
 * particle systems. Animate lifts each target back to its stored height in a staggered window and
 * restarts the particles once time reaches duration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Aurora;

[AddComponentMenu("Aurora/Game/Loading/Prop Intro")]

public class PropIntro : BaseLevelIntro
{
    public float initialY = -32.0f;
    
    /// <summary>
    /// Stored local positions; only y is restored, while x and z stay as the transform has them.
    /// </summary>
    Dictionary<GameObject, Vector3> props = new Dictionary<GameObject, Vector3>();
    
    List<ParticleSystem> particles = new List<ParticleSystem>();

    float time;

    public float durationFractionPerProp = 0.2f;

    public override bool Active
    {
        get 
        {
            return props.Count > 0;
        }
    }

    public override bool Done
    {
        get 
        {
            return time >= duration;
        }
    }

    public override IEnumerator Setup()
    {

        List<GameObject> containers = FindTargets();

        foreach (GameObject container in containers)
        {
            if (container.layer != LayerMask.NameToLayer("world_bounds"))
            {
                Vector3 position = container.transform.localPosition;
                props.Add(container, position);
                // Adds initialY, so the default -32 starts a prop 32 units below its stored
                // height.
                position.y += initialY;
                container.transform.localPosition = position;
                ParticleSystem[] systems = container.GetComponentsInChildren<ParticleSystem>();
    
                if (systems != null)
                {
                    particles.AddRange(systems);
                }
            }
        }

        foreach (ParticleSystem system in particles)
        {
            // Stopped only; particles already emitted are left in place.
            system.Stop();
        }
        
        yield break;    
    }

    public override IEnumerator Animate()
    {
        float durationPerPeg = duration * durationFractionPerProp;
        float startOffset = duration - durationPerPeg;
        
        do
        {
            time += Time.deltaTime;
            int i = 0;

            foreach (KeyValuePair<GameObject, Vector3> pair in props)
            {      
                float fractionThroughList = (float)i / (float)Mathf.Max(1, props.Count - 1);
                float startTime = startOffset * fractionThroughList;
                float endTime = startTime + durationPerPeg;

                float t = CALTATRO.Math.SmoothStep(startTime, endTime, time);

                // Mathf.Lerp clamps t, so a prop stays at its stored y + initialY before its
                // window and rests at its stored y after it. The order of the windows follows the
                // dictionary's enumeration.
                float offset = Mathf.Lerp(pair.Value.y + initialY, pair.Value.y, t);

                Vector3 position = pair.Key.transform.localPosition;
                position.y = offset;
                pair.Key.transform.localPosition = position;
                
                i++;
            }
            
            yield return null;
        } while (time < duration);
        
        foreach (ParticleSystem system in particles)
        {
            system.Play();
        }

        yield return null;    
        
        yield break;  
    }
}
