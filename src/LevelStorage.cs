/*
 * Keeps per-level progress (best stars and a bonus flag) in a dictionary stored as JSON in a
 * StringFromPlayerPrefs, while scores go through the leaderboard lookup. Awake keeps the first
 * instance and loads, and each star Store saves the whole dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using CALTATRO;

[AddComponentMenu("Aurora/Save Data/Level Storage")]
public class LevelStorage : MonoBehaviour
{
	public int forceNumberOfStars = 0;
	static LevelStorage instance = null;
	public static LevelStorage Instance{get{return instance;}}
	public StringFromPlayerPrefs storage = new StringFromPlayerPrefs();
	public bool unlockAllLevels = true;

	public class Stars
	{
		public int score;
		public int rating;
		public bool bonus;
	}

	class Data
	{
		public int stars;
		public bool rainbow;
	}

	Dictionary<string, Data> data = new Dictionary<string, Data>();

	public void Awake()
	{
		if (instance != null) 
		{
			Destroy(this);
			return;
		}
		instance = this;

		Load();
	}

	/// <summary>
	/// The rating is the highest of the stored stars and, when unlockAllLevels is set, 1, so a
	/// level with no record still reports one star; the score is the local leaderboard's top entry.
	/// </summary>
	public Stars Query(string level, bool includeScores = true)
	{
		Stars stars = new Stars();

		if (includeScores) 
		{
			NMLocalLeaderboard lead = NMLeaderboardLookup.Instance["local"] as NMLocalLeaderboard;
			List<Score> values = lead.InstantQuery(level, 1);
			if (values.Count > 0)
				stars.score = values [0].score;
		}

		if (unlockAllLevels)
			stars.rating = Mathf.Max(1, stars.rating);

		Data d = null;
		if(data.TryGetValue(level, out d))
		{
			stars.rating = Mathf.Max(stars.rating, d.stars);
			stars.bonus = d.rainbow;
		}
		return stars;
	}

	public void Store(string level, int score)
	{
		Score score_ = new Score();
		score_.score = score;

		NMLeaderboardLookup.Instance.Submit(level, score_);
	}

	public void Store(string level, int stars, bool bonus)
	{
		// Zero stars with no bonus writes nothing; otherwise stars only rise (stored 2, new 1
		// keeps 2), and a bonus stays set once set.
		if(stars != 0 || bonus)
		{
			Data d = null;
			if(!data.TryGetValue(level, out d))
			{
				d = new Data();
				data.Add(level, d);
			}

			d.stars = Mathf.Max(d.stars, stars);
			d.rainbow = d.rainbow || bonus;
			Save();
		}
	}

	/// <summary>
	/// Clears local scores and achievements too, then overwrites the saved data with an empty
	/// dictionary.
	/// </summary>
	public void Wipe()
	{
		NMLocalLeaderboard lead = NMLeaderboardLookup.Instance["local"] as NMLocalLeaderboard;
		lead.Wipe();

		LocalAchievements ach = AchievementLookup.Instance["local"] as LocalAchievements;
		ach.Wipe();

		data.Clear();
		Save();
	}

	[ContextMenu("Reload")]
	public void Load()
	{
		// Values that are not JSON objects are skipped; object values must hold both the stars and
		// rainbow keys.
		data.Clear();
		Dictionary<string, object> dict = MiniJSON.Json.Deserialize(storage.Value) as Dictionary<string, object>;

		foreach(KeyValuePair<string, object> pair in dict)
		{
			Dictionary<string, object> pairDict = pair.Value as Dictionary<string, object>;
			if(pairDict != null)
			{
				Data d = new Data();
				d.stars = System.Convert.ToInt32(pairDict["stars"]);
				d.rainbow = System.Convert.ToBoolean(pairDict["rainbow"]);
				data.Add(pair.Key, d);
			}
		}

		Debug.Log(storage.Value);
	}

	public void Save()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		foreach(KeyValuePair<string, Data> pair in data)
		{
			Dictionary<string, object> pairDict = new Dictionary<string, object>();

			pairDict.Add("stars", pair.Value.stars);
			pairDict.Add("rainbow", pair.Value.rainbow);

			dict.Add(pair.Key, pairDict);
		}
		// Writes the shape Load reads: each level name maps to an object with stars and rainbow.
		storage.Value = MiniJSON.Json.Serialize(dict);
	}
}
