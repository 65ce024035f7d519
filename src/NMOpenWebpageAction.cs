/*
 * When performed, logs the configured target URL and then opens it with the platform's default
 * handler.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Actions/Application/Open Web Page")]
public class NMOpenWebpageAction : CALTATRO.BaseAction
{
#region Data

	public string target = "http://links.example/page";

#endregion

#region Interface

	public override void PerformAction()
	{
		Debug.Log( "OpenURL: " + target );
		Application.OpenURL(target);
	}

#endregion
}
