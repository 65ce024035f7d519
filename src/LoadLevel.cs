/*
 * Drives the move from level select into play. Start loads the chosen level additively and runs
 * DestroyLoadingScreen. That coroutine waits for the resource cache, plays the backdrop, removes
 * the level-select objects, sets up every intro and restores the backdrop. It then triggers the
 * active intros at their start offsets and waits for them to finish before announcing the level as
 * loaded and turning on beam detection.
 */
using UnityEngine;
using System.Collections;
using Aurora;

[AddComponentMenu("Aurora/Game/Load Level")]

public class LoadLevel : MonoBehaviour
{
    public AnimatedBackdrop backdrop;
    public GameObject beamDetectorObject;
    public GameObject[] loadSequenceObjects;
    public NMManualInvoker onScaleLevel;
    public NMManualInvoker onLevelLoaded;
	  public GameObject[] roots;
    public BaseLevelIntro[] introSequence;

    public void Awake()
    {
        ResourceCache.Instance.Async = true;
    }

    public void Start()
    {
        Application.LoadLevelAdditive(CurrentLevel.Instance.Level);
        StartCoroutine(DestroyLoadingScreen());
    }

    public IEnumerator DestroyLoadingScreen()
    {
        yield return null;
        yield return null;
        yield return null;
		
		
		// we need to destroy this in order to have a clean environment for the intro sequencing.
		var pause = GameObject.Find("pause");
		if (pause != null)
		{
			Destroy(pause);
		}
        yield return null;
        ResourceCache.Instance.FreeSpace();
        yield return null;
        while (ResourceCache.Instance.Loading)
            yield return null;

        yield return StartCoroutine(backdrop.Play());

        GameObject loadingScreen = GameObject.Find("level_select");
        // GameObject.Find returns one match and Destroy takes effect at the end of the frame, so
        // copies are removed one per frame until none is found.
        while (loadingScreen != null)
        {
            Destroy(loadingScreen);
            yield return null;
            loadingScreen = GameObject.Find("level_select");
        }

        ResourceCache.Instance.Async = false;
        ResourceCache.Instance.FreeSpace();
        
        
        onScaleLevel.Invoke();
        
        foreach (BaseLevelIntro intro in introSequence)
        {
            yield return null;
            yield return StartCoroutine(intro.Setup());
        }

        yield return null;
        yield return StartCoroutine(backdrop.Revert());
        yield return null;

        // The trigger loop below waits on each intro in turn, so it needs them in startOffset
        // order. Array.Sort is not stable, so intros with equal offsets may trigger in either
        // order.
        System.Array.Sort(introSequence, delegate (BaseLevelIntro left, BaseLevelIntro right)
        {
            return left.startOffset.CompareTo(right.startOffset);
        });
        float startTime = Time.timeSinceLevelLoad;
        
        foreach (BaseLevelIntro intro in introSequence)
        {
            if (intro.Active)
            {
                float currentTime = Time.timeSinceLevelLoad - startTime;
                // startOffset is measured from startTime, which is taken after setup, not from
                // level load.
                while (currentTime < intro.startOffset)
                {
                    currentTime = Time.timeSinceLevelLoad - startTime;
                    yield return null;
                }
                intro.Trigger();
            }
        }
        yield return null;
        foreach (BaseLevelIntro intro in introSequence)
        {
           // Inactive intros were never triggered and are skipped here.
           while (intro.Active && !intro.Done)
            {
                yield return null; 
            }
        }

        onLevelLoaded.Invoke();

        foreach (GameObject o in loadSequenceObjects)
        {
            o.SetActiveRecursively(false);
        }

        beamDetectorObject.active = true;
    }
}
