/*
 * Action that asks the shared ResourceCache instance to free space, and does nothing while no
 * instance exists.
 */
using UnityEngine;
using CALTATRO;

[AddComponentMenu("Aurora/Resources/Actions/Free Space")]
public class FreeSpaceAction : BaseAction
{

    #region implemented abstract members of BaseAction

    public override void PerformAction ()
    {
        if (ResourceCache.Instance != null)
        {
            ResourceCache.Instance.FreeSpace();
        }
    }

    #endregion


}
