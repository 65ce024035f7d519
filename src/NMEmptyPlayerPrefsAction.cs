/*
 * Action that logs a message, then deletes every PlayerPrefs key when performed.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Actions/Storage/Empty Player Prefs")]
public class NMEmptyPlayerPrefsAction : CALTATRO.BaseAction {
	public override void PerformAction () {
		Debug.Log("STUFF");
		PlayerPrefs.DeleteAll();
	}
}
