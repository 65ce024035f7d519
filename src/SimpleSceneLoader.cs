/*
 * Loads a scene, either replacing the current one or adding to it, from a coroutine on the most
 * recently awoken instance. It optionally shows the spinner, waits one frame, and finds the
 * container object by name. It then hides the spinner and passes the object, or null when none is
 * found, to onComplete.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Aurora/Menues/Simple Scene Loader")]
public class SimpleSceneLoader : MonoBehaviour
{
	public delegate void LoadCompleted(GameObject container);

	public GameObject spinner;

	static SimpleSceneLoader instance = null;
	public static SimpleSceneLoader Instance { get { return instance; } }

	public void Awake()
	{
		instance = this;
	}

	public void Load(string scene, string container, bool showSpinner, LoadCompleted onComplete)
	{
		StartCoroutine(LoadScene(scene, container, showSpinner, onComplete, false));
	}

	public void LoadAdditive(string scene, string container, bool showSpinner, LoadCompleted onComplete)
	{
		StartCoroutine(LoadScene(scene, container, showSpinner, onComplete, true));
	}

	IEnumerator LoadScene(string scene, string container, bool showSpinner, LoadCompleted onComplete, bool additive)
	{
		if (showSpinner)
		{
			// spinner must be set whenever showSpinner is true.
			spinner.SetActiveRecursively(true);
		}

		if (additive)
		{
			Application.LoadLevelAdditive(scene);
		}
		else
		{
			Application.LoadLevel(scene);
		}

		// The level is in place from the next frame
		yield return null;

		GameObject found = GameObject.Find(container);

		if (showSpinner)
		{
			spinner.SetActiveRecursively(false);
		}

		if (onComplete != null)
		{
			onComplete(found);
		}
	}
}
