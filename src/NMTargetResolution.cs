/*
 * Singleton holding the design resolution and the screen size projected onto it, with height
 * pinned to the design height and width following the real aspect ratio.
 */
using UnityEngine;

[AddComponentMenu("Needs More/GUI/Resolution Adaption/Target")]
public class NMTargetResolution : MonoBehaviour
{
	static NMTargetResolution instance = null;
	public static NMTargetResolution Instance
	{
		get
		{
			if(instance == null)
			{
				Debug.LogError("WTF");
			}
			return instance;
		}
	}

	public Vector2 resolution = new Vector2(320, 480);
	public Vector2 ActualResolution
	{
		get{return new Vector2(Screen.width, Screen.height);}
	}

	public Vector2 ProjectedResolution
	{
		get
		{
			Vector2 projected = ActualResolution;
			float aspectRatio = projected.x / projected.y;

			// A 640x960 screen (aspect 0.667) gives 480*0.667 = 320, which matches the default
			// design width.
			projected.x = resolution.y * aspectRatio;
			projected.y = resolution.y;

			return projected;
		}
	}

	public void Awake()
	{
		instance = this;
	}
	
	public void OnApplicationQuit()
	{
		instance = null;
	}
}
