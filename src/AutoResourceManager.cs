/*
 * Walks the GameObject hierarchy depth-first from this object and applies one of two operations to
 * every BaseResourceReference it finds: it assigns this manager's package, or it spawns or
 * destroys the reference's asset to match the previewing flag. Both walks stop at any descendant
 * that has its own AutoResourceManager, so each nested manager handles its own subtree.
 */
using UnityEngine;
using CALTATRO;

[AddComponentMenu("Aurora/Resources/Auto Resource Manager")]
public class AutoResourceManager : MonoBehaviour
{
    public ResourcePackage package;

    public bool previewing = false;

    [ContextMenu("Assign Packages")]
    public void AssignPackages()
    {
        AssignPackagesHeirarchically(transform);
    }

    [ContextMenu("Toggle Preview")]
    public void TogglePreview()
    {
        // The flag is flipped before the walk, so the walk spawns assets when preview turns on and
        // destroys them when it turns off.
        previewing = !previewing;
        TogglePreviewHeirarchically(transform);
    }

    private void AssignPackagesHeirarchically(Transform t)
    {        
        // The root always carries this component, so it is excluded from the stop check; without
        // that exclusion the walk would end at once.
        if (t != transform && t.GetComponent<AutoResourceManager>() != null)
            return;

        BaseResourceReference brr = t.GetComponent<BaseResourceReference>();
        if (brr != null)
            brr.package = package;

        for (int i = 0; i < t.GetChildCount(); ++i)
        {
            AssignPackagesHeirarchically(t.GetChild(i));
        }
    }

    private void TogglePreviewHeirarchically(Transform t)
    {
        if (t != transform && t.GetComponent<AutoResourceManager>() != null)
            return;

        BaseResourceReference brr = t.GetComponent<BaseResourceReference>();
        if (brr != null)
        {
            if (previewing)
                brr.SpawnAsset();
            else
                brr.DestroyAsset();
        }

        for (int i = 0; i < t.GetChildCount(); ++i)
        {
            TogglePreviewHeirarchically(t.GetChild(i));
        }
    }
}
