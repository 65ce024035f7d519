/*
 * Indexes the boards in allBoards by object name once, in Awake, and serves them through the
 * static Instance and a string indexer.
 */
using System.Collections.Generic;

using UnityEngine;

[AddComponentMenu("Aurora/Achievements/Lookup")]
public class AchievementLookup : MonoBehaviour
{
#region Data

	public MonoBehaviour[] allBoards;

	private Dictionary< string, MonoBehaviour > availableBoards = new Dictionary< string, MonoBehaviour >();

#endregion

#region Singleton Implementation

	private static AchievementLookup instance = null;

	public static AchievementLookup Instance
	{
		get { return (instance); }
	}

#endregion

#region Interface

	public MonoBehaviour this[string name]
	{
		// An unknown name throws KeyNotFoundException.
		get { return (availableBoards[name]); }
	}

#endregion

#region Unity

	public void Awake()
	{
		if(instance != null)
		{
			// A second copy removes only this component, so the first instance and its table stay
			// in place.
			Destroy(this);
			return;
		}

		instance = this;

		foreach(MonoBehaviour board in allBoards)
		{
			// Where boards share a name, the first one listed wins.
			if(!availableBoards.ContainsKey(board.name))
			{
				availableBoards.Add(board.name, board);
			}
		}
	}

#endregion
}
