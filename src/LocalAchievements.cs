/*
 * Keeps achievement progress as JSON text in storage. Wipe replaces it with the serialised empty
 * dictionary, the text {}.
 */
using System.Collections.Generic;

using UnityEngine;

using CALTATRO;

[AddComponentMenu("Aurora/Achievements/Local")]
public class LocalAchievements : MonoBehaviour
{
#region Data

	// Achievement id -> progress, stored as a JSON object
	public StringFromPlayerPrefs storage = new StringFromPlayerPrefs();

#endregion

#region Interface

	public void Wipe()
	{
		storage.Value = MiniJSON.Json.Serialize(new Dictionary< string, object >());
	}

#endregion
}
