/*
 * Drives the ball's particle effects. Colour eases toward the entry of colours (dimmed by
 * trailDimmer for the trail) indexed by CurrentColour. Trail lifetime and sparkle emission shrink
 * as the round's remaining time drops. Setting TimeRemaining below timeRemainingAtBurst spawns a
 * burst effect, at most one per ball, and setting it back above destroys this trail's burst. The
 * burst accessors assume a burst exists.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Aurora/Game/Ball/Trail")]
public class Trail : MonoBehaviour
{
    public ParticleSystem flare;
    public ParticleSystem ring;
    public ParticleSystem trail;
    public ParticleSystem sparkle;

    /// <summary>
    /// Both arrays are indexed by (int)CurrentColour, so they need an entry for every colour value
    /// used.
    /// </summary>
    public Color[] colours;
    public float[] trailDimmer;

    public float colourInterpolationRate = 2; // per second

    public float lifetimeAtStart = 1.5f;
    public float lifetimeAtEnd = 1.0f;

    public float sparkleEmissionAtStart = 4;
    public float sparkleEmissionAtEnd = 1;

    public float timeRemainingAtMaxLength = 45.0f;
    public float timeRemainingAtMinLength = 2.0f;

    public float timeRemainingAtBurst = 5.0f;

    public GameObject burstPrefab;

    GameObject burst;
    List<ParticleSystem> burstEmitters = new List<ParticleSystem>();

    public bool tint = true;

    /// <summary>
    /// The getter reflects only the trail emitter; the setter also toggles sparkle, flare and ring.
    /// </summary>
    public bool Visible
    {
        get { return trail.enableEmission; }
        set { trail.enableEmission = value; sparkle.enableEmission = value; flare.gameObject.active = value; ring.gameObject.active = value; }
    }

    float timeRemaining = float.MaxValue;
    public float TimeRemaining
    {
        get { return timeRemaining; }
        set
        {
            timeRemaining = value;

            // Set every frame the round ticks, so below the threshold Burst runs repeatedly and
            // must guard against spawning again.
            if (timeRemaining < timeRemainingAtBurst)
            {
                Burst();
            }
            else if (burst != null)
            {
                burstEmitters.Clear();
                Destroy(burst);
                burst = null;
            }
        }
    }

    ColourSequence.Colours currentColour;
    public ColourSequence.Colours CurrentColour
    {
        get { return currentColour; }
        set { currentColour = value; }
    }
    /// <summary>
    /// Read from the first burst emitter and written to all of them.
    /// </summary>
    public float BurstTime
    {
        get
        {
            return burstEmitters[0].time;
        }
        set
        {
            foreach( var emitter in burstEmitters )
                emitter.time = value;
        }
    }
    public float BurstSpeed
    {
        get
        {
            return burstEmitters[0].playbackSpeed;
        }
        set
        {
            foreach (var emitter in burstEmitters)
                emitter.playbackSpeed = value;
        }
    }

    public NMTimedOneShotInvoker BurstEventTimer
    {
        get
        {
            return burst.GetComponent<NMTimedOneShotInvoker>();
        }
    }

    /// <summary>
    /// Setting writes flare and ring only when tint is on; getting always reads the flare.
    /// </summary>
    Color Tint
    {
        get
        {
            return flare.startColor;
        }
        set
        {
            if( tint )
            {
                flare.startColor = value;
                ring.startColor = value;
            }
        }
    }

    public void Start()
    {
        // Set at once here, because Update only eases toward the target and would otherwise start
        // from the prefab's colours.
        Tint = colours[(int)CurrentColour];

        if( tint )
            trail.startColor = colours[(int)CurrentColour] * trailDimmer[(int)CurrentColour];
    }

    public void Update()
    {
        // Moves deltaTime * rate of the way each frame, about 0.033 at 60 fps with rate 2,
        // approaching the target without landing on it exactly.
        float lerp = Time.deltaTime * colourInterpolationRate;
        Color target = colours[(int)CurrentColour];

        Tint = Color.Lerp(Tint, target, lerp);

        if (tint)
            trail.startColor = Color.Lerp(trail.startColor, target * trailDimmer[(int)CurrentColour], lerp);

        // length is taken between 45 s and 2 s remaining by default and sets both lifetime and
        // sparkle rate between their start and end values.
        float length = CALTATRO.Math.LinearStep(timeRemainingAtMaxLength, timeRemainingAtMinLength, TimeRemaining);
        trail.startLifetime = Mathf.Lerp(lifetimeAtStart, lifetimeAtEnd, length);
        sparkle.emissionRate = Mathf.Lerp(sparkleEmissionAtStart, sparkleEmissionAtEnd, length);

        TintBurst();
    }

    void TintBurst()
    {
        if (tint)
        {
            foreach (var child in burstEmitters)
                child.startColor = Tint;
        }
    }

    public void Burst()
    {
        Pocket pocket = StickyController.Instance.pocket;
        // Spawns only when neither this trail nor the current ball already has a burst; the burst
        // is parented to this trail's parent and recorded on the ball.
        if (burst == null && pocket.Current.burst == null)
        {
            burst = Instantiate(burstPrefab, transform.parent.position, transform.parent.rotation) as GameObject;
            burst.transform.parent = transform.parent;
            pocket.Current.burst = burst;

            burstEmitters.AddRange(burst.GetComponentsInChildren<ParticleSystem>());
            TintBurst();
        }
    }
}
