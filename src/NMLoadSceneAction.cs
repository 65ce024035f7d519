/*
 * Action that loads the scene named sceneName, either replacing the current scene or adding to it
 * when additive is set.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Actions/Scene Management/Load Scene")]
public class NMLoadSceneAction : CALTATRO.BaseAction {
	public bool additive = false;
	public string sceneName = string.Empty;

	public override void PerformAction () {
		if (!additive) {
			Application.LoadLevel(sceneName);
		} else {
			Application.LoadLevelAdditive(sceneName);
		}
	}
}
