/*
 * Fires when the application is paused while timeScale is above 0.5.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Invokers/Application Pause Changed")]
public class OnApplicationPauseChangedInvoker : CALTATRO.BaseInvoker
{
	public void OnApplicationPause(bool paused)
	{
		if (paused && Time.timeScale > 0.5f)
		{
			DoInvoke();
		}
	}
}
