/*
 * Fades target renderers in from black during the level-load intro. Setup records each renderer's
 * material colour, sets it to black, and stops and clears the particle systems under each target.
 * Animate then blends each renderer back to its recorded colour in a staggered window across
 * `duration`, and restarts the particles after the last frame has run. Active and Done tell the
 * loader whether to trigger this intro and when it has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Aurora;

[AddComponentMenu("Aurora/Game/Loading/Additive Blending Intro")]
public class AdditiveBlendingIntro : BaseLevelIntro
{
    /// <summary>
    /// Original material colour per renderer. Dictionary.Add throws if one renderer is reached
    /// through two target containers, so targets must not nest.
    /// </summary>
    Dictionary<Renderer, Color> props = new Dictionary<Renderer, Color>();
    
    List<ParticleSystem> particles = new List<ParticleSystem>();

    float time;

    public float durationFractionPerProp = 0.2f;

    /// <summary>
    /// Divisor for the stagger index. Setup sets it to props.Count - 1, but never below 1, so a
    /// single renderer divides by 1 rather than 0.
    /// </summary>
    int last = 1;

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
            Renderer[] renderers = container.GetComponentsInChildren<Renderer>();

            foreach (Renderer renderer in renderers)
            {
                props.Add(renderer, renderer.material.color);
                renderer.material.color = Color.black;
            }

            ParticleSystem[] systems = container.GetComponentsInChildren<ParticleSystem>();

            if (systems != null)
            {
                particles.AddRange(systems);
            }
        }
        
        foreach (ParticleSystem system in particles)
        {
            system.Stop();
            // Clearing the particles as well as stopping them means nothing is emitted while the
            // props are still black.
            system.SetParticles(null, 0);
        }
    last = Mathf.Max(props.Count - 1, 1);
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

            foreach (KeyValuePair<Renderer, Color> pair in props)
            {
                // Each window lasts durationPerPeg and starts at startOffset * i / last, so the
                // last renderer finishes exactly at duration. With duration 2, fraction 0.2 and 5
                // renderers, each window is 0.4 long, and renderer 2 blends between 0.8 and 1.2.
                // The index follows the dictionary's enumeration order.
                float fractionThroughList = (float)i / (float)last;
                float startTime = startOffset * fractionThroughList;
                float endTime = startTime + durationPerPeg;

                float t = CALTATRO.Math.SmoothStep(startTime, endTime, time);

                pair.Key.material.color = Color.Lerp(Color.black, pair.Value, t);

                i++;
            }            
            yield return null;
        } while (time < duration);
        
        // Particles restart only once time reaches duration, after every renderer has had its full
        // window.
        foreach (ParticleSystem system in particles)
        {
          system.Play();
        }

        yield return null;    
        
        yield break;  
    }
}
