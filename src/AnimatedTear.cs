/*
 * Plays a flipbook by showing one child GameObject at a time from frames. Each frame stays up for
 * its entry in frameTimes, and on entering a frame the matching frameEvents entry is invoked if
 * set. Find fills and sorts frames from the editor menu. Start hides every frame and can call
 * Play, and Update advances time only while playing is set. frames, frameTimes and frameEvents are
 * indexed together, so they need matching lengths.
 */
using UnityEngine;
using System;

[AddComponentMenu("Aurora/Game/Interactions/Animated Tear")]
public class AnimatedTear : MonoBehaviour
{
    public float delay = 0f;

    public GameObject[] frames;
    public NMManualInvoker[] frameEvents;
    public float[] frameTimes;

    public bool loop = true;
    public bool animateOnStart = true;

    /// <summary>
    /// Seconds spent on the current frame. Leftover time carries into the next frame, so timing
    /// does not drift with frame rate.
    /// </summary>
    float accumilator = 0f;
    int current = 0;
    bool playing = false;

    public void Start()
    {
        // Skipping when already playing stops the hide loop from undoing a Play call made before
        // Start ran.
        if (playing == false)
        {
            for (var i = 0; i < frames.Length; i++)
            {
                frames[i].SetActiveRecursively(false);
            }

            if (animateOnStart)
            {
                Play();
            }
        }
    }

    [ContextMenu("Find")]
    public void Find()
    {
        frames = new GameObject[transform.GetChildCount()];

        for (var i = 0; i < frames.Length; i++)
        {
            frames[i] = transform.GetChild(i).gameObject;
        }

        // Sorts by the integer after the last underscore, so "x_2" sorts before "x_10". A child
        // name without a numeric suffix makes Convert.ToInt32 throw.
        Array.Sort(frames, delegate(GameObject lhs, GameObject rhs)
        {
            var lhsComponents = lhs.name.Split('_');
            var rhsComponents = rhs.name.Split('_');

            var lhsInt = Convert.ToInt32(lhsComponents[lhsComponents.Length - 1]);
            var rhsInt = Convert.ToInt32(rhsComponents[rhsComponents.Length - 1]);

            return lhsInt.CompareTo(rhsInt);
        });
    }

    [ContextMenu("Play")]
    public void Play()
    {
        for (var i = 0; i < frames.Length; i++)
        {
            frames[i].SetActiveRecursively(false);
        }

        current = 0;
        frames[current].SetActiveRecursively(true);
        // Starting below zero holds the first frame for an extra delay seconds before
        // frameTimes[0] starts counting.
        accumilator = -delay;
        playing = true;
    }

    public void Pause(bool paused)
    {
        playing = !paused;
    }

    public void Update()
    {
        if (playing)
        {
            accumilator += Time.deltaTime;

            var previous = current;

            // One update can pass several frames. For example, with frameTimes all 0.1 and
            // accumilator at 0.25, it advances two frames and leaves 0.05. Without looping it
            // stops at the last frame.
            while (accumilator > frameTimes[current] && (loop || current < frames.Length - 1))
            {
                accumilator -= frameTimes[current];

                if (loop)
                {
                    current = ++current % frames.Length;
                }
                else
                {
                    current = Mathf.Min(frames.Length - 1, current + 1);
                }

                if (frameEvents[current] != null)
                {
                    frameEvents[current].Invoke();
                }
            }

            // Only the start and end frames of this update are swapped, so frames passed over
            // inside one update are never shown, although their events still fire.
            if (frames[previous] != frames[current])
            {
                frames[previous].SetActiveRecursively(false);
                frames[current].SetActiveRecursively(true);
            }
        }
    }
}
