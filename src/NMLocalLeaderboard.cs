/*
 * Keeps sorted top-score lists per board name in memory and persists them all as one JSON string
 * under a PlayerPrefs key. Start creates the dictionary and loads it, so Submit, Wipe,
 * InstantQuery and Load all need Start to have run first. Every Submit and every Wipe saves the
 * whole set at once.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using CALTATRO;

[AddComponentMenu("Needs More/Leaderboards/Local")]
public class NMLocalLeaderboard : BaseLeaderboard
{
#region Data types

	public enum SortOrder
	{
		Ascending,
		Descending,
	};

#endregion

#region Data

	[SerializeField]
	private int maxEntries = 10;

	[SerializeField]
	private SortOrder sort;

	private Dictionary< string, List< Score > > scoreBoards;

	public StringFromPlayerPrefs storage = new StringFromPlayerPrefs();  

#endregion

#region Interface

	public override bool Valid
	{
		get { return (true); }
	}

	public int MaxEntries
	{
		get { return (maxEntries); }
	}

	public SortOrder Sorting
	{
		get { return (sort); }
	}

#endregion

#region Unity

	public void Start()
	{
		scoreBoards = new Dictionary< string, List< Score > >();
		Load();
	}

#endregion

#region Interface

	public void Wipe()
	{
		scoreBoards.Clear();
		Save();
	}

	public List< Score > InstantQuery(string board, int entries)
	{
		// The capacity is entries, so a negative count throws ArgumentOutOfRangeException.
		List< Score > result = new List< Score >(entries);

		List< Score > given = null;
		if(!scoreBoards.TryGetValue(board, out given))
		{
			return (result);
		}

		// Copies at most entries scores from the top; asking for 5 from a board of 3 returns 3.
		for(int i=0; i<Mathf.Min(entries, given.Count); ++i)
		{
			result.Add(given[i]);
		}

		return (result);
	}

	public override void Submit(string board, Score score)
	{
		List< Score > given = null;
		if(!scoreBoards.TryGetValue(board, out given))
		{
			given = new List< Score >();
			scoreBoards.Add(board, given);
		}

		given.Add(score);
		// List.Sort is not stable, so equal scores may swap order.
		given.Sort((a, b) =>
		{
			if(sort == SortOrder.Ascending)
			{
				return (a.score.CompareTo(b.score));
			}
			return (b.score.CompareTo(a.score));
		});

		// Only one entry is dropped per submit: with maxEntries 10 and a full board, the 11th
		// sorted entry, which is the worst by the chosen order, is removed.
		if(given.Count > MaxEntries)
		{
			given.RemoveAt(given.Count - 1);
		}

		Save();
	}

	public void Save()
	{
		Dictionary< string, object > result = new Dictionary< string, object >();

		// Convert old way
		foreach(KeyValuePair< string, List< Score > > pair in scoreBoards)
		{
			List< object > scores = new List< object >();

			foreach(Score score in pair.Value)
			{
				scores.Add(score.ToJson());
			}

			result.Add(pair.Key, scores);
		}

		// Save as new
		string output = MiniJSON.Json.Serialize(result);
		// The setter writes to PlayerPrefs straight away under storage.key.
		storage.Value = output;
	}

	[ContextMenu("Reload")]
	public void Load()
	{
		scoreBoards.Clear();

		// May be null, which is fine, just an empty board with no entries
		Dictionary< string, object > json = MiniJSON.Json.Deserialize(storage.Value) as Dictionary< string, object >;
		// Storage that is empty or is not a JSON object gives an empty set of boards.
		if(json != null)
		{
			// Convert from old way
			foreach(KeyValuePair< string, object > pair in json)
			{
				// Each board value must be a list; each element is cast to a dictionary and parsed
				// by Score.FromJson.
				List< object > scores = pair.Value as List< object >;

				List< Score > created = new List< Score >();
				foreach(Dictionary< string, object > scorePart in scores)
				{
					created.Add(Score.FromJson(scorePart));
				}

				scoreBoards.Add(pair.Key, created);
			}
		}

		Debug.Log(storage.Value);
	}

#endregion
}
