/*
 * Slides pin geometry into place during the level-load intro. Setup splits the renderers under
 * each target. Those on the "3d_props" layer are moved to initialOffset along axis and animated;
 * the rest are hidden. Animate moves each animated object back toward its local origin in a
 * staggered window and, once time reaches duration, shows the hidden renderers again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Aurora;

[AddComponentMenu("Aurora/Game/Loading/Pins Intro")]
public class PinsIntro : BaseLevelIntro
{   
    public float initialOffset = 0.0f;
    float time = 0;
    public Vector3 axis = Vector3.forward;

    public float durationFractionPerPeg = 0.75f;

    List<GameObject> containers = new List<GameObject>();
    List<Renderer> disabledRenderers = new List<Renderer>();

    public override bool Active
    {
        get 
        {
            return containers.Count > 0;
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
        List<GameObject> pins = FindTargets();

        foreach (GameObject pin in pins)
        {
            Renderer[] renderers = pin.GetComponentsInChildren<Renderer>();

            foreach (Renderer renderer in renderers)
            {
                if (renderer.gameObject.layer == LayerMask.NameToLayer("3d_props"))
                {
                    Vector3 position = renderer.gameObject.transform.localPosition;
                    // The position is replaced, not offset, so the object's earlier local position
                    // is lost; it ends at the local origin.
                    position = initialOffset * axis;
                    renderer.gameObject.transform.localPosition = position;
                    containers.Add(renderer.gameObject);
                }
                else
                {
                    renderer.enabled = false;
                    disabledRenderers.Add(renderer);
                }
            }
        }
        yield break;    
    }

    public override IEnumerator Animate()
    {
        float durationPerPeg = duration * durationFractionPerPeg;
        float startOffset = duration - durationPerPeg;
            
        do
        {
            time += Time.deltaTime;      

            for (int i = 0; i < containers.Count; i++)
            {
                // With duration 2 and fraction 0.75, each window is 1.5 s and the starts are
                // spread over 0.5 s. With 5 pins, pin 2 moves between 0.25 and 1.75.
                float fractionThroughList = (float)i / (float)Mathf.Max(1, containers.Count - 1);
                float startTime = startOffset * fractionThroughList;
                float endTime = startTime + durationPerPeg;

                float t = 1 - CALTATRO.Math.SmoothStep(startTime, endTime, time);
                // Inverting the step makes the offset shrink from initialOffset toward 0.
                float offset = t * initialOffset;

                GameObject peg = containers[i];
                Vector3 position = peg.transform.localPosition;
                position = offset * axis;
                peg.transform.localPosition = position;                
            }
            yield return null;
        } while (time < duration);
        
        // Hidden renderers come back only after every pin's window has ended.
        foreach (Renderer peg in disabledRenderers)
        {
            peg.enabled = true;
        }

        yield return null;    
        
        yield break;  
    }
}
