/*
 * Cycles through frames with one active at a time, advancing every timeBetweenFrames seconds and
 * wrapping to the first after the last. The frame index survives a disable, so re-enabling resumes
 * on the same frame.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Utility/Looped Animation")]
public class LoopedAnimation : MonoBehaviour
{
    public GameObject[] frames;
    public float timeBetweenFrames = 1;

    int currentFrame;
    float timer;

    public void Awake()
    {
        timer = timeBetweenFrames;
    }

	public void OnEnable()
	{
        // Restores visibility on enable so only the current frame is active, whatever state the
        // frames were left in.
        for (int i = 0; i < frames.Length; i++)
            frames[i].SetActiveRecursively(i == currentFrame);
	}

	public void Update()
	{
        timer -= Time.deltaTime;

	    if (timer < 0)
	    {
            // Go to next frame
	        frames[currentFrame].SetActiveRecursively(false);
	        // The modulo wraps the index, so with 4 frames index 3 advances to 0. The timer is
	        // reset to the full interval rather than carrying over the overshoot.
	        currentFrame = (currentFrame + 1) % frames.Length;
            frames[currentFrame].SetActiveRecursively(true);

            timer = timeBetweenFrames;
	    }
	}
}
