/*
 * Scene singleton that registers, in Awake, the Valid leaderboards from allBoards by object name,
 * then fans each submitted score out to all of them.
 */
using System.Collections.Generic;

using UnityEngine;

using CALTATRO;

[AddComponentMenu("Needs More/Leaderboards/Lookup")]
public class NMLeaderboardLookup : MonoBehaviour
{
#region Data

	public BaseLeaderboard[] allBoards;

	private Dictionary< string, BaseLeaderboard > availableBoards = new Dictionary< string, BaseLeaderboard >();

#endregion

#region Singleton Implementation

	private static NMLeaderboardLookup instance = null;

	public static NMLeaderboardLookup Instance
	{
		get { return (instance); }
	}

#endregion

#region Interface

	public BaseLeaderboard this[string name]
	{
		// Throws KeyNotFoundException for any name that was not registered.
		get { return (availableBoards[name]); }
	}

#endregion

#region Unity

	public void Reset()
	{
		// Includes inactive children, so disabled boards are listed too.
		allBoards = GetComponentsInChildren< BaseLeaderboard >(true);
	}

	public void Awake()
	{
		if(instance != null)
		{
			// A later duplicate removes only this component and leaves its game object alive.
			Destroy(this);
			return;
		}

		instance = this;

		// From the immediate children
		foreach(BaseLeaderboard board in allBoards)
		{
			// Check valid and set up map
			if(board.Valid && !availableBoards.ContainsKey(board.name))
			{
				// Keyed by GameObject name; the first Valid board with a given name wins, and
				// later boards with the same name are skipped.
				availableBoards.Add(board.name, board);
			}
		}
	}

#endregion

#region Interface

	public void Submit(string boardName, Score score)
	{
		Debug.Log( boardName + " : " + score.score);

		foreach(BaseLeaderboard board in availableBoards.Values)
		{
			// Every board receives the same board name and maps or stores it by its own rules.
			board.Submit(boardName, score);
		}
	}

#endregion
}
