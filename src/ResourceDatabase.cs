/*
 * Maps string keys to GameObjects from a serialized list. Awake builds a key-to-index dictionary
 * for FindAsset, while ForceFindAsset scans the list directly. Remove and Replace edit the list
 * and rebuild the index by calling Awake again.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Aurora/Resources/Database")]
public class ResourceDatabase : MonoBehaviour
{
	[System.Serializable]
	public class Association
	{
		public string key = string.Empty;
		public GameObject asset;
	}

	public List<Association> resources = new List<Association>();
	Dictionary<string, int> lookup;

	public enum AssetType
	{
		StaticImage,
		AnimatedImage,
		ParticleSystem,
	};

	public void Awake()
	{
		lookup = new Dictionary<string, int>(resources.Count);

		// For a duplicate key the first list entry wins, the same entry that List.Find returns in
		// ForceFindAsset and Replace.
		for(int i = 0; i < resources.Count; ++i)
			if(!lookup.ContainsKey(resources[i].key))
				lookup.Add(resources[i].key, i);
	}
	
	public GameObject ForceFindAsset(string key)
	{
		if (resources != null) 
		{
			Association value = resources.Find((Association obj) =>
			                                   {
				return obj.key == key;
			});
			
			if(value != null)
				return value.asset;
		}
		return null;
	}

	public GameObject FindAsset(string key)
	{
		int index = 0;
		// lookup is only built in Awake, so FindAsset needs Awake to have run first.
		if(lookup.TryGetValue(key, out index) == false)
			return null;

		return resources[index].asset;
	}

	public void Remove(string key)
	{
		if(lookup != null)
			lookup.Remove(key);

		if(resources != null)
		{
			resources.RemoveAll((Association obj) =>
			                                   {
				return obj.key == key;
			});
			Awake();
		}
	}

	public void Replace(string key, GameObject asset)
	{
		if (resources != null) 
		{
			Association value = resources.Find((Association obj) =>
			                                   {
				return obj.key == key;
			});

			if(value != null)
			{
				// Changing the asset of an existing key keeps its list position, so the index
				// needs no rebuild here.
				value.asset = asset;
			}
			else
			{
				value = new Association();
				value.key = key;
				value.asset = asset;
				resources.Add(value);
				Awake();
			}
		}
	}
}
