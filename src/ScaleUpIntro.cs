/*
 * Grows props from zero scale during the level-load intro. Setup records each target's scale,
 * collapses it to zero, stops and clears its particle systems and fixes the stagger divisor.
 * Animate scales each target by curve over its window and restarts the particles when time reaches
 * duration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Aurora;

[AddComponentMenu("Aurora/Game/Loading/Scale Up Intro")]
public class ScaleUpIntro : BaseLevelIntro
{
    public AnimationCurve curve;
    
    Dictionary<GameObject, Vector3> props = new Dictionary<GameObject, Vector3>();
    List<ParticleSystem> particles = new List<ParticleSystem>();

    float time;
    /// <summary>
    /// Stagger divisor, props.Count - 1 but at least 1.
    /// </summary>
    int length = 1;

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
            Vector3 scale = container.transform.localScale;
            props.Add(container, scale);
            scale = Vector3.zero;
            container.transform.localScale = scale;
            ParticleSystem[] systems = container.GetComponentsInChildren<ParticleSystem>();

            if (systems != null)
            {
                particles.AddRange(systems);
            }
        }
       
        foreach (ParticleSystem system in particles)
        {
            system.Stop();
            system.SetParticles(null, 0);
        }  
        
        length = Mathf.Max(1, props.Count - 1);
        yield break;    
    }

       public override IEnumerator Animate()
    {
        // With one or two props, length is 1, so each window spans the whole duration from 0 and
        // the props grow together. From three props on, each window is duration *
        // durationFractionPerProp long and the windows are staggered.
        float durationPerPeg = length > 1 ? (duration * durationFractionPerProp) : duration;
        float startOffset = duration - durationPerPeg;
        
        do
        {
            time += Time.deltaTime;
            int i = 0;

            foreach (KeyValuePair<GameObject, Vector3> pair in props)
            {      
                float fractionThroughList = (float)i / (float)length;
                float startTime = startOffset * fractionThroughList;
                float endTime = startTime + durationPerPeg;

                float t = CALTATRO.Math.LinearStep(startTime, endTime, time);

                Vector3 scale = pair.Key.transform.localScale;
                // Props return to their recorded size only if curve gives 1 at the end of their
                // window.
                scale = pair.Value * curve.Evaluate(t);
                pair.Key.transform.localScale = scale;                
            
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
