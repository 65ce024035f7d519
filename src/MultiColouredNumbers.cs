/*
 * Builds an integer's digits out of per-digit prefabs and tints them every frame. Digits come from
 * a ResourcePool when one is set, and are instantiated from the package otherwise. Setting Number
 * to a new value marks the display dirty, and the next Update tears down the old digits and spawns
 * new ones. Digits are laid out starting from the least significant and moving left from this
 * transform, then optionally shifted for left or centre alignment.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Aurora/Game/HUD/Multicoloured Numbers")]
public class MultiColouredNumbers : BaseResourceReference
{
    public ResourcePool pool;
    /// <summary>
    /// keys[d] names the prefab for digit d, so each entry needs at least ten keys; every digit
    /// picks an entry at random.
    /// </summary>
    public IndexKeys[] indices;
    public int maxIndices = 7;
    public float spaceBetweenNumbers;
    public bool leftAlign;
    public bool centerAlign;

    [System.Serializable]
    public class IndexKeys
    {
        public string[] keys;
    }

    public int defaultValue = 0;

    public override NMBounds Bounds { get { return null; } }

    private Color oldTint = Color.white;
    public Color tint = Color.white;
    public Color Tint { get { return tint; } set { tint = value; } }

    int number = 1234567;
    /// <summary>
    /// Only a changed value sets dirty; the direct field writes in Awake and OnEnable don't.
    /// Because dirty starts true, the first Update spawns whatever value is held.
    /// </summary>
    public int Number { get { return number; } set { if( number != value ) { number = value; dirty = true; } } }

    bool dirty = true;
    List<GameObject> assets = new List<GameObject>();

    List<Renderer> renderers = new List<Renderer>();
    List<ResourcePool.InstanceInfo> infos = new List<ResourcePool.InstanceInfo>();

    public void OnEnable()
    {
        number = defaultValue;
    }

    public void Awake()
    {
        number = defaultValue;
    }

    public void Update()
    {
        if (dirty)
        {
            SpawnAsset();
            dirty = false;
        }

        TintRenderers();
    }

    [ContextMenu("Spawn")]
    public override void SpawnAsset()
    {
        DestroyAsset();

        // With maxIndices 7 the cap is 9,999,999; any larger number is shown as that.
        int maxNumber = Mathf.FloorToInt(Mathf.Pow(10, maxIndices)) - 1;
        int remaining = Mathf.Min(number, maxNumber);
        int head = remaining % 10;
        int rest = remaining / 10;

        Vector3  position = transform.position;

        // The do-while emits at least one digit, so 0 shows a single 0. The rest + head > 0 test
        // keeps inner zeros: 305 yields 5, 0, 3 and stops once both reach 0.
        do
        {
            GameObject instance = null;
            string name = indices[Random.Range(0, indices.Length)].keys[head];

            if (pool == null)
            {
                GameObject prefab = package.FindAsset(name);
                instance = Instantiate(prefab, position, transform.rotation) as GameObject;
                instance.name = prefab.name;
            }
            else
            {
                ResourcePool.InstanceInfo info = pool.Instantiate(name);
                instance = info.instance;

                infos.Add(info);
                renderers.AddRange(info.renderers);
            }
            
            instance.transform.parent = transform;
            instance.transform.localScale = Vector3.one;
            instance.transform.position = position;
            instance.transform.rotation = transform.rotation;
            HideRecursive(instance.transform);
            // Steps left by the digit's NMBounds width plus spacing, scaled by this transform's x
            // scale, and 0.1 back along forward per digit.
            position -= transform.right * (instance.GetComponent<NMBounds>().Width + spaceBetweenNumbers) * transform.lossyScale.x;
            position -= transform.forward * 0.1f;



            assets.Add(instance);

            head = rest % 10;
            rest /= 10;

        }while( rest + head > 0  );

        // Unaligned, the digits end at this transform with the rightmost first. leftAlign shifts
        // them all by the total advance so they extend to its right; centerAlign shifts by half
        // the last digit's offset, centring the run between the first and last digit.
        if (leftAlign)
        {
            foreach( GameObject child in assets )
                child.transform.position -= (position - transform.position);
        }
        else if (centerAlign)
        {
            foreach( GameObject child in assets )
                child.transform.position -= (assets[assets.Count-1].transform.position - transform.position) * 0.5f;
        }
    }

    [ContextMenu("Remove")]
    public override void DestroyAsset()
    {
        // Without a pool, every child of this transform is destroyed, not only the digits.
        assets.Clear();
        renderers.Clear();

        if (pool != null)
        {
            foreach (var info in infos)
                pool.Store(info);
            infos.Clear();
        }
        else
        {
            for (int i = 0; i < transform.GetChildCount(); ++i)
                Destroy(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Instantiates one copy of every key of every index set under parent.
    /// </summary>
    public override void WarmStart(Transform parent)
    {
        foreach( IndexKeys indexSet in indices )
        {
            foreach( string key in indexSet.keys )
            {
                GameObject prefab = package.FindAsset(key);
                GameObject instance = Instantiate(prefab, parent.position, parent.rotation) as GameObject;
                instance.transform.parent = parent;
            }
        }
    }

    void HideRecursive(Transform poop)
    {
    }

    /// <summary>
    /// Pooled renderers are gathered at spawn; without a pool they are collected from the digit
    /// objects, inactive ones included, whenever the list is empty.
    /// </summary>
    void TintRenderers()
    {
        if (renderers.Count == 0 && pool == null)
        {
            foreach (GameObject child in assets)
            {
                Renderer[] rs = child.GetComponentsInChildren<Renderer>(true);
                if( rs.Length > 0 )
                    renderers.AddRange(rs);
            }
        }

        foreach (Renderer r in renderers)
        {
            r.material.color = Tint;
        }
    }
}
