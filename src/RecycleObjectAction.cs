/*
 * Action that sends the configured root object back into the configured RecyclingPlant; plant must
 * be assigned before PerformAction runs.
 */
using UnityEngine;
using CALTATRO;

[AddComponentMenu("Aurora/Recycling/Actions/Recycle")]
public class RecycleObjectAction : BaseAction
{
    public RecyclingPlant plant;
    public GameObject root;

    #region implemented abstract members of BaseAction

    public override void PerformAction ()
    {
        plant.Recycle(root);
    }

    #endregion


}
