/*
 * Spawns a package asset, looked up by key, as a child at this object's origin, and removes it
 * again. Spawning first destroys any existing instance, then asks the package, which calls DoSpawn
 * once the asset is loaded. Every spawned object gets a SelectionRedirect pointing back here.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Aurora/Resources/Auto Reference")]
public class ResourceAutoReference : BaseResourceReference
{
	public string key;
	public bool deactivateOnSpawn = false;
	public bool forceLayerChange;
	protected GameObject assetInstance;

	public override NMBounds Bounds {
		get { return assetInstance.GetComponent<NMBounds>() ; }
	}

	public override void Reset()
	{
		// The key defaults to this object's name.
		key = name;
		base.Reset();
	}

	public void Start()
	{
		SpawnAsset();
	}

	[ContextMenu("Spawn")]
	public override void SpawnAsset()
	{
		DestroyAsset();
		if (package != null)
			package.FindAsset (key, DoSpawn);
	}

	[ContextMenu("Remove")]
	public override void DestroyAsset()
	{
		// Also picks up a child named key, so an instance this field no longer holds is still
		// removed; if several children match, the last one wins.
		for(int i = 0, imax = transform.GetChildCount(); i < imax; ++i)
		{
			if(transform.GetChild(i).name == key)
				assetInstance = transform.GetChild(i).gameObject;
		}
		OnDestroy();
	}

	/// <summary>
	/// Creates a copy under parent without storing it in assetInstance, so this component does not
	/// track it.
	/// </summary>
	public override void WarmStart(UnityEngine.Transform parent)
	{
		GameObject go = package.FindAsset(key);
		GameObject vfxGO = Instantiate(go, parent.position, parent.rotation) as GameObject;
		vfxGO.name = key;
		vfxGO.transform.parent = parent;
		vfxGO.transform.localScale = Vector3.one;
	}

	public void OnDestroy()
	{
		// In play mode the tree is destroyed with Destroy, bottom-up; outside play mode
		// DestroyImmediate is used.
		if(assetInstance != null && Application.isPlaying)
			DestroyRecursive(assetInstance.transform);
		else if(assetInstance != null)
			DestroyImmediate(assetInstance);
	}

	void DoSpawn(Object prefab)
	{
		assetInstance = Instantiate (prefab, transform.position, transform.rotation) as GameObject;
		assetInstance.name = key;
		assetInstance.transform.parent = transform;
		assetInstance.transform.localPosition = Vector3.zero;
		assetInstance.transform.localScale = Vector3.one;
		assetInstance.transform.localRotation = Quaternion.identity;
		HideRecursive(assetInstance.transform);

		if(deactivateOnSpawn)
			assetInstance.SetActiveRecursively(false);
	}

	void DestroyRecursive(Transform poop)
	{
		for(int i = 0, imax = poop.GetChildCount(); i < imax; ++i)
		{
			DestroyRecursive(poop.GetChild(i));
		}
		Destroy(poop.gameObject);
	}

	void HideRecursive(Transform poop)
	{
		for(int i = 0, imax = poop.childCount; i < imax; ++i)
		{
			HideRecursive(poop.GetChild(i));
		}
		poop.gameObject.AddComponent<SelectionRedirect>().redirect = gameObject;
		if(forceLayerChange)
		{
			poop.gameObject.layer = gameObject.layer;
		}
	}
}
