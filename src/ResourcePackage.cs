/*
 * Resolves asset names to Resources paths through one of several quality-specific databases and
 * loads them through ResourceCache. The first lookup picks the database whose quality is nearest
 * the detected level and indexes its entries by name. Each successful load adds its path to a
 * list, and UnloadAll, also run on destroy, releases one cache reference per listed path.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Aurora/Resources/Package")]
public class ResourcePackage : MonoBehaviour
{
	public enum Quality
	{
		Low,
		Mid,
		High,
		Ultra
	}

	public enum AssetType
	{
		StaticImage,
		AnimatedImage,
		ParticleSystem,
	};

	[System.Serializable]
	public class DatabaseEntry
	{
		public AssetType type;
		public string name = string.Empty;
		public string assetPath = string.Empty;
	}

	[System.Serializable]
	public class Level
	{
		public Quality quality;
		public DatabaseEntry[] entries;
	}

	public Level[] databases;

	public string[] sourcePaths;

	Dictionary<string, int> lookup;
	Level activeDatabase;

	Quality activeQuality  = Quality.Ultra;
	List<string> referencedAssets = new List<string>();
	public GameObject FindAsset(string key)
	{
		if(lookup == null)
			CreateLookup();
		
		int index = -1;
		if(lookup.TryGetValue(key, out index))
		{
			Object o = null;
			o = ResourceCache.Instance.Load(activeDatabase.entries[index].assetPath);
			
			if(o != null)
			{
				// Each load appends the path even if it is already listed, so the list holds one
				// entry per cache reference taken.
				referencedAssets.Add(activeDatabase.entries[index].assetPath);
				return o as GameObject;
			}
		}
		return null;
	}

	public void FindAsset(string key, ResourceCache.ResourceLoaded loaded)
	{
		if(lookup == null)
			CreateLookup();
		
		int index = -1;
		if(lookup.TryGetValue(key, out index))
		{
			// The callback only runs for a GameObject; otherwise loaded is never called.
			ResourceCache.Instance.Load(activeDatabase.entries[index].assetPath, (Object o) => {
				if(o is GameObject)
				{
					referencedAssets.Add(activeDatabase.entries[index].assetPath);
					loaded(o as GameObject);
				}
			});
		}
	}

	public void OnDestroy()
	{
		UnloadAll();
	}

	public void UnloadAll()
	{
		if(ResourceCache.Instance != null)
		{
			foreach(string path in referencedAssets)
			{
				ResourceCache.Instance.Unload(path);
			}
			referencedAssets.Clear();
		}
	}

	public void UpdateAssetList()
	{
	}

	void CreateLookup()
	{
		if(DetectQualityLevel.Instance != null)
		{
			activeQuality = DetectQualityLevel.Instance.Quality;
		}

		activeDatabase = null;
		// Find the best: the nearest quality to the active one.
		for(int i = 0; i < databases.Length; ++i)
		{
			// Strict less-than keeps the earlier database on a tie: with active Mid and databases
			// Low then High, both are one step away, so Low is chosen.
			if(activeDatabase == null || Mathf.Abs(databases[i].quality - activeQuality) < Mathf.Abs(activeDatabase.quality - activeQuality))
			{
				activeDatabase = databases[i];
			}
		}

		lookup = new Dictionary<string, int>(activeDatabase.entries.Length);
		for(int i = 0; i < activeDatabase.entries.Length; ++i)
		{
			if(!lookup.ContainsKey(activeDatabase.entries[i].name))
				lookup.Add(activeDatabase.entries[i].name, i);
		}
	}
}
