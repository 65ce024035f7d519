/*
 * Keeps pools of inactive instances for each key, built in Awake from toCache through the package.
 * Instantiate takes a queued instance, or creates one when the queue is empty, then activates it
 * and tracks it as used. Store deactivates the instance, reparents it here and queues it again.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Aurora/Resources/Resource Pool")]
public class ResourcePool : MonoBehaviour
{
	[System.Serializable]
	public class PreCacheData
	{
		public string key = string.Empty;
		public int instances = 1;
	}

	public class InstanceInfo
	{
		public GameObject instance;
		public Renderer[] renderers;
		public string key = string.Empty;
	}

	public class Instances
	{
		public GameObject prefab;

		// The instances themselves.
		public Queue<InstanceInfo> unused = new Queue<InstanceInfo>();

		// For debuggin, and detection of overflows.
		public List<InstanceInfo> used = new List<InstanceInfo>();
	}

	Dictionary<string, Instances> instanceLookup = new Dictionary<string, Instances>();
	public PreCacheData[] toCache;
	public ResourcePackage package;

	public void Awake()
	{
		PreCache();
	}

	public InstanceInfo Instantiate(string key)
	{
		Instances instances = null;
		// Keys that were not pre-cached return null; the pool never adds a key on demand.
		if(instanceLookup.TryGetValue(key, out instances))
		{
			InstanceInfo info = null;
			if(instances.unused.Count > 0)
			{
				info = instances.unused.Dequeue();
				instances.used.Add(info);

			}
			else // Overflowwwwwwww.
			{
				// With 3 pre-cached and 3 in use, a fourth request creates one more and logs 4;
				// after Store it joins the queue, so the pool keeps the larger size.
				info = Instantiate(key, instances.prefab);
				instances.used.Add(info);
				Debug.LogWarning("RESOURCE POOL OVERFLOW: " + key + " max uses increases to " + instances.used.Count);
			}
			info.instance.SetActiveRecursively(true);
			return info;
		}
		return null;
	}

	public void Store(InstanceInfo info)
	{
		Instances instances = null;
		if(instanceLookup.TryGetValue(info.key, out instances))
		{
			instances.used.Remove(info);
			instances.unused.Enqueue(info);
			info.instance.transform.parent = transform;
			info.instance.SetActiveRecursively(false);
		}
	}

	InstanceInfo Instantiate(string key, GameObject prefab)
	{
		InstanceInfo info = new InstanceInfo();
		info.instance = Instantiate(prefab) as GameObject;
		// Includes inactive children, so the array is complete whatever the active state.
		info.renderers = info.instance.GetComponentsInChildren<Renderer>(true);
		info.key = key;
		info.instance.SetActiveRecursively(false);
		info.instance.transform.parent = transform;
		info.instance.name = prefab.name;
		return info;
	}

	void PreCache()
	{
		foreach(PreCacheData pre in toCache)
		{
			// Keys the package cannot resolve are skipped; a repeated key in toCache makes the Add
			// below throw.
			GameObject go = package.FindAsset(pre.key);
			if(go != null)
			{
				Instances instances = new Instances();
				instances.prefab = go;
				for(int i = 0; i < pre.instances; ++i)
				{
					instances.unused.Enqueue(Instantiate(pre.key, instances.prefab));

				}
				instanceLookup.Add(pre.key, instances);
			}
		}
	}
}
