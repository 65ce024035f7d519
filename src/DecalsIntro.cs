/*
 * Grows and fades in decal objects during the level-load intro. Setup remembers each target's
 * scale and child renderers, then collapses the target to zero scale. Animate gives each target a
 * staggered window and maps its progress two ways. Through scaleCurve it becomes a multiple of the
 * remembered scale, and through opacityCurve it becomes the alpha of every child renderer's
 * material colour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Aurora;

[AddComponentMenu("Aurora/Game/Loading/Decals Intro")]
public class DecalsIntro : BaseLevelIntro
{
    public AnimationCurve scaleCurve;
    public AnimationCurve opacityCurve;

    /// <summary>
    /// Per target: the renderers whose alpha is driven, and the scale that scaleCurve multiplies.
    /// </summary>
    private class Data
    {
        public Renderer[] renderers;
        public Vector3 orignalScale = Vector3.one;
    }

    Dictionary<GameObject, Data> props = new Dictionary<GameObject, Data>();
   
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
            Vector3 scale = container.transform.localScale;
            Data data = new Data();
            data.orignalScale = scale;
            data.renderers = container.GetComponentsInChildren<Renderer>();
            // Dictionary.Add throws if the same target appears twice in FindTargets.
            props.Add(container, data);
            scale = Vector3.zero;
            container.transform.localScale = scale;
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

            foreach (KeyValuePair<GameObject, Data> pair in props)
            {
                // The divisor is at least 1, so a single decal starts at 0 instead of dividing by
                // zero. The last decal's window ends at duration.
                float fractionThroughList = (float)i / (float)Mathf.Max(1, props.Count - 1);
                float startTime = startOffset * fractionThroughList;
                float endTime = startTime + durationPerPeg;

                float t = CALTATRO.Math.LinearStep(startTime, endTime, time);
                
                Vector3 scale = pair.Key.transform.localScale;
                scale = pair.Value.orignalScale * scaleCurve.Evaluate(t);
                pair.Key.transform.localScale = scale;

                // The resting scale and alpha are whatever the two curves give at the end of the
                // window, so the curves set the final look.
                float alpha = opacityCurve.Evaluate(t);

                foreach (Renderer renderer in pair.Value.renderers)
                {
                    // Only alpha is written; the colour channels stay as the material had them.
                    Color colour = renderer.material.color;
                    colour.a = alpha;
                    renderer.material.color = colour;
                }
                i++;
            }
            yield return null;
        } while (time < duration);
        yield return null;    
        
        yield break;  
    }
}
