/*
 * Makes the pocket's current ball briefly stick while it touches StickyPatch objects, which
 * register and unregister themselves. The static Instance is set in Awake and cleared on destroy.
 * Update keeps a LimiterChangeAffector with zero terminal velocity on the ball and sets its
 * influence from a timed cycle. A cycle starts when a patch is touching and stickDuration has
 * passed since the last one. It lasts stickDuration + 2 * stickynessTransition, which is 0.75 s
 * with the defaults, and a new one waits until no patch is touching.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Aurora/Game/Interactions/Sticky/Controller")]
public class StickyController : MonoBehaviour
{
    public Pocket pocket;

    public bool canStick = false;

    static StickyController instance = null;

    public static StickyController Instance
    {
        get { return StickyController.instance; }
    }

    public float stickDuration = 0.25f;
    public float stickynessTransition = 0.25f;

    float timeSinceStarted = 0f;

    bool sticking = false;

    LimiterChangeAffector limiterAffactor = new LimiterChangeAffector();

    public void Awake()
    {
        instance = this;
    }

    List<StickyPatch> activePatches = new List<StickyPatch>();

    public void AddPatch(StickyPatch patch)
    {
        // A patch is listed once however many contacts report it, so one RemovePatch call clears
        // it.
        if (activePatches.Contains(patch) == false)
        {
            activePatches.Add(patch);
        }
    }

    public void RemovePatch(StickyPatch patch)
    {
        activePatches.Remove(patch);
    }

    public void Update()
    {
        if (pocket.Current == null)
        {
            return;
        }

        // Adding to whatever ball is current each frame means a newly spawned ball also receives
        // the affector.
        pocket.Current.AddAffector(limiterAffactor);
        limiterAffactor.terminalVelocity = 0f;

        timeSinceStarted += Time.deltaTime;

        // Influence falls back to 0 whenever canStick is off or no cycle is in its window.
        float target = 0f;
        
        if (canStick)
        {
            if (sticking == false)
            {
                if (activePatches.Count > 0 && timeSinceStarted > stickDuration)
                {
                    sticking = true;
                    timeSinceStarted = 0f;
                }
            }
            else
            {
                if (timeSinceStarted < stickDuration + 2f * stickynessTransition)
                {
                    var lhsDeltaT = CALTATRO.Math.SmoothStep(0f, stickynessTransition, timeSinceStarted);
                    // Second term uses edges reversed from the window end back to
                    // stickynessTransition + stickDuration. Its product with the first term shapes
                    // the rise, hold and fall.
                    var rhsDeltaT = CALTATRO.Math.SmoothStep(stickDuration + 2f * stickynessTransition, stickynessTransition + stickDuration, timeSinceStarted);

                    target = lhsDeltaT * rhsDeltaT;
                }
                else
                {
                    if (activePatches.Count == 0)
                    {
                        // Resetting the clock here makes the next cycle also wait stickDuration
                        // after release.
                        timeSinceStarted = 0f;
                        sticking = false;
                    }


                }
            }
        }

        

        limiterAffactor.influence = target;
    }

    public void OnDestroy()
    {
        instance = null;
    }
}
