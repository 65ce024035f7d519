/*
 * Raises background layers into place during the level-load intro. Setup orders the target
 * containers by z, drops every child to local y = initialY and collects the children in that
 * order. Animate then lifts each child back to y = 0 in a staggered window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Aurora;

[AddComponentMenu("Aurora/Game/Loading/Background Layers Intro")]

public class BackgroundLayersIntro : BaseLevelIntro
{
    public float initialY = -32;
    List<GameObject> layers = new List<GameObject>();

    float time;

    public float durationFractionPerLayer = 0.75f;

    public override bool Active
    {
        get 
        {
            return layers.Count > 0;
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

        // Larger z sorts first, so the children of those containers start rising earliest.
        containers.Sort(delegate (GameObject x, GameObject y)
        {
            return y.transform.position.z.CompareTo(x.transform.position.z);
        });

        foreach (GameObject container in containers)
        {
            for (int i = 0; i < container.transform.GetChildCount(); i++)
            {
                Vector3 position = container.transform.GetChild(i).localPosition;
                position.y = initialY;
                container.transform.GetChild(i).localPosition = position;
                layers.Add(container.transform.GetChild(i).gameObject);
            }
        }

        yield break;    
    }

    public override IEnumerator Animate()
    {
        float durationPerPeg = duration * durationFractionPerLayer;
        float startOffset = duration - durationPerPeg;
        
        do
        {
            time += Time.deltaTime;

            for (int i = 0; i < layers.Count; i++)
            {
                // With duration 4 and fraction 0.75, each window is 3 s and the starts are spread
                // over the remaining 1 s, so three layers start at 0, 0.5 and 1.
                float fractionThroughList = (float)i / (float)Mathf.Max(1, layers.Count - 1);
                float startTime = startOffset * fractionThroughList;
                float endTime = startTime + durationPerPeg;

                float t = 1 - CALTATRO.Math.SmoothStep(startTime, endTime, time);
                // The offset runs from initialY back to 0, so children finish at local y 0
                // whatever y they had before Setup.
                float offset = t * initialY;

                GameObject layer = layers[i];
                Vector3 position = layer.transform.localPosition;
                position.y = offset;
                layer.transform.localPosition = position;
            }
            yield return null;
        } while (time < duration);
        yield return null;    
        
        yield break;  
    }
}
