/*
 * Object pool keyed by GameObject name. Awake groups the plant's direct children into lists by
 * name, Instantiate takes the last pooled object whose name matches a prefab and reactivates and
 * places it, and Recycle deactivates an object, reparents it under the plant, reverts it and adds
 * it back. Names are the only link between a prefab and its pool, so pooled objects must have
 * exactly the prefab's name. Awake also publishes the plant as the static Instance and builds the
 * name lookup that the string indexer reads.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

[AddComponentMenu("Aurora/Recycling/Plant")]
public class RecyclingPlant : MonoBehaviour
{
    public TaggedObject[] requiredObjects;

    [Serializable]
    public class TaggedObject
    {
        public GameObject stored;
    }
    private Dictionary<string, Pool> poolLookup = new Dictionary<string, Pool>();
    private Dictionary<string, GameObject> requirementsLookup = new Dictionary<string, GameObject>();
    public class Pool
    {
        public List<GameObject> pool = new List<GameObject>();
    }

    //meh, just for quick referencing
    static RecyclingPlant instance = null;
    public static RecyclingPlant Instance 
    {
        get
        {
            return instance;
        }
    }
	
    public GameObject this[string tag]
    {
        get
        {
            // The indexer throws KeyNotFoundException for a name that is not among
            // requiredObjects.
            return requirementsLookup[tag];
        }
    }
    
    //Find all objects in the hierarchy that have child objects that can be recycled.
    //Add those objects to the dictionary lookup
    public void Awake()
    {
        instance = this;

        foreach(TaggedObject tag in requiredObjects)
        {
            // Dictionary.Add throws on a duplicate key, so each required object needs a distinct
            // name and a stored object.
            requirementsLookup.Add(tag.stored.name, tag.stored);
        }

        Find();
    }
    
    public GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        Pool pool = null;
        // Pools are never created or grown here: an unknown name or an empty pool logs an error
        // and returns null, so callers must handle null.
        if (poolLookup.TryGetValue(prefab.name, out pool))
        {
            if (pool.pool.Count > 0)
            {
                // Taking from the end of the list avoids shifting the remaining elements.
                GameObject spare = pool.pool[pool.pool.Count - 1];
                pool.pool.RemoveAt(pool.pool.Count - 1);
                spare.SetActiveRecursively(true);
                spare.transform.position = position;
                spare.transform.rotation = rotation;
                return spare;
            }
            else
            {
                Debug.LogError("RECYCLING PLANT EMPTY: " + prefab.name);
                return null;
            }
        }
        else
        {
            Debug.LogError("PREFAB NOT RECOGNISED");
            return null;
        }
    }
    
    public void Recycle(GameObject used)
    {
        used.SetActiveRecursively(false);
        // Reparenting keeps pooled objects under the plant, which is the same layout Find reads in
        // Awake.
        used.transform.parent = transform;
        
        // The recycled object must carry a Recyclable component on its root.
        used.GetComponent<Recyclable>().Revert();
        
        Pool pool = null;
        if (poolLookup.TryGetValue(used.name, out pool))
        {
            pool.pool.Add(used);
        }
        else
        {
            Debug.LogError("PREFAB NOT RECOGNISED");
        }
    }
    
    private void Find()
    {
        poolLookup.Clear();
        for (int i = 0; i < transform.GetChildCount(); ++i)
        {
            GameObject child = transform.GetChild(i).gameObject;
            Pool pool = null;
            // Example: children named Coin, Coin and Gem give a Coin pool with two objects and a
            // Gem pool with one.
            if (poolLookup.TryGetValue(child.name, out pool))
            {
                pool.pool.Add(child);
            }
            else
            {
                pool = new Pool();
                pool.pool.Add(child);
                poolLookup.Add(child.name, pool);
            }
        }
    }
}
