/*
 * Fades the materials of all child renderers one step from white toward targetColour each time
 * ColourSequence reports a new completed-sequence count. While idle, Update only watches for that
 * count to change. It then spends length seconds blending, along the transition curve, from the
 * colour for the previous count to the colour for the new one. The step size is set by the length
 * of the first sequence level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Aurora/Game/Interactions/Fade To Target Colour In Super Mode")]
public class FadeToTargetColourInSuperMode : MonoBehaviour
{
    public Color targetColour = Color.gray;
    public float length = 2f;

    public AnimationCurve transition = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

    bool fading = false;

    private float startTime = float.MaxValue;

    private List<Material> materials;

    /// <summary>
    /// Last completed-sequence count seen. The check uses inequality, so any change in the count
    /// starts a fade.
    /// </summary>
    private int level = 0;

    public void Update()
    {
        if (!fading)
        {
            if (ColourSequence.Instance.CompletedSequences != level)
            {
                startTime = Time.time;

                fading = true;

                FindMaterials();

                
                level = ColourSequence.Instance.CompletedSequences;
                
            }

            return;
        }

        // Step fractions toward targetColour. For example, a first-level sequence of 4 entries at
        // level 2 blends from 0.25 to 0.5 of the way.
        float lhsDeltaT = (float)(level - 1) / (float)ColourSequence.Instance.sequenceLevels[0].sequence.Length;
        float rhsDeltaT = (float)(level) / (float)ColourSequence.Instance.sequenceLevels[0].sequence.Length;

        Color lhsColour = Color.Lerp(Color.white, targetColour, lhsDeltaT);
        Color rhsColour = Color.Lerp(Color.white, targetColour, rhsDeltaT);

        var approachDeltaT = CALTATRO.Math.LinearStep(startTime, startTime + length, Time.time);
        var transitionDeltaT = transition.Evaluate(approachDeltaT);

        Color result = Color.Lerp(lhsColour, rhsColour, transitionDeltaT);

        foreach (var m in materials)
        {
            m.color = result;
        }

        // Finishing only after the full length has passed lets the final frame land on the end
        // colour before the component goes idle again.
        if (startTime + length < Time.time)
        {
            fading = false;
        }
    }

    private void FindMaterials()
    {
        // Materials are gathered once. Renderer.material returns per-renderer instances, so the
        // tint does not spread to other objects using the same material.
        if (materials == null || materials.Count == 0)
        {
            materials = new List<Material>();

            foreach (var r in GetComponentsInChildren<Renderer>())
            {
                materials.Add(r.material);
            }
        }
    }
}
