/*
 * Base for components that load an asset from a ResourcePackage. On Reset it copies the package of
 * the nearest AutoResourceManager up the hierarchy and spawns at once if that manager is
 * previewing.
 */
using UnityEngine;

public abstract class BaseResourceReference : MonoBehaviour
{
	public ResourcePackage package;
    public abstract NMBounds Bounds {get;}

	public virtual void Reset()
	{
		AutoFindPackageHeirarchically(transform);
	}

	/// <summary>
	/// The search stops at the first ancestor with a manager; if none is found, package keeps its
	/// current value.
	/// </summary>
	void AutoFindPackageHeirarchically(Transform t)
	{
		AutoResourceManager rm = t.GetComponent<AutoResourceManager>();
		if(rm != null)
		{
			package = rm.package;
			if(rm.previewing)
				SpawnAsset();
		}
		else if(t.parent != null)
			AutoFindPackageHeirarchically(t.parent);
	}

	public abstract void SpawnAsset();
	public abstract void DestroyAsset();
	public abstract void WarmStart(Transform parent);
}
