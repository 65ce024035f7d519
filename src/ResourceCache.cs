/*
 * Reference-counted cache of GameObject resources keyed by path. Load returns the cached asset or
 * loads and caches it, counting each call, and Unload decrements the count. FreeSpace drops
 * entries at zero or below. With Async set, callback loads are queued, and Update drains the queue
 * within a per-frame time budget.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Aurora/Resources/Resource Cache")]
public class ResourceCache : MonoBehaviour
{
	public Preloader preloader;
	public class CacheData
	{
		public Object asset;
		public int references;
	}

	Dictionary<string, CacheData> cache = new Dictionary<string, CacheData>();
	List<string> inUse = new List<string>();
	Queue<LoadRequest> requests = new Queue<LoadRequest>();

	static ResourceCache instance = null;
	public static ResourceCache Instance
	{
		get{return instance;}
	}

	public bool Loading
	{
		get{return requests.Count > 0;}
	}

	public bool Async{get;set;}
	public float maxLoadTimePerFrame = 1.0f/120.0f;

	public delegate void ResourceLoaded(Object o);

	public class LoadRequest
	{
		public ResourceLoaded onLoaded;
		public string path = string.Empty;
	}

	public void Awake()
	{
		instance = this;
	}

	public Object Load(string path)
	{
		CacheData data = null;
		if(cache.TryGetValue(path, out data) == false)
		{
			// A path that fails to load is not cached and returns null without counting a
			// reference, so a later Load tries again.
			Object o = Resources.Load(path, typeof(GameObject));
			if(o == null)
				return null;

			data = new CacheData();
			data.asset = o;
			inUse.Add(path);
			cache.Add(path, data);
		}
		++data.references;
		return data.asset;
	}

	public void Load(string path, ResourceLoaded loaded)
	{
		if(Async)
		{
			LoadRequest request = new LoadRequest();
			request.onLoaded = loaded;
			request.path = path;
			requests.Enqueue(request);
		}
		else
		{
			loaded(Load(path));
		}
	}

	public void Update()
	{
		if(Loading)
		{
			int count = 0; // Debugging.
			float t = 0.0f; // the amount of time spent doing shit.
			// Because t starts at 0, at least one request runs each frame while any are queued;
			// one request slower than the budget (default 1/120 s) ends that frame's loop.
			while(t < maxLoadTimePerFrame && Loading)
			{
				float preDequeue = Time.realtimeSinceStartup;
				LoadRequest request = requests.Dequeue();
				Object o = Load(request.path);
				request.onLoaded(o);
				float postDequeue = Time.realtimeSinceStartup;
				t += postDequeue - preDequeue;
				++count;
			}
		}
	}

	public void Unload(string path)
	{
		CacheData data = null;
		if(cache.TryGetValue(path, out data))
		{
			// Unknown paths are ignored, and the count has no floor; FreeSpace treats zero or
			// below as free.
			--data.references;
		}
	}

	public void FreeSpace()
	{
		List<string> toRemove = new List<string>();
		foreach (KeyValuePair<string, CacheData> pair in cache)
		{
			if(pair.Value.references <= 0)
			{
				toRemove.Add(pair.Key);
			}
		}
		if(toRemove.Count > 0)
			Resources.UnloadUnusedAssets();
		for(int i = 0, imax = toRemove.Count; i < imax; ++i)
		{
			string path = toRemove[i];
			inUse.Remove(path);
			cache.Remove(path);
		}	
	}

	public void OnDestroy()
	{
		instance = null;
	}
}
