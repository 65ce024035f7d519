using UnityEngine;

[AddComponentMenu("Aurora/In-App Billing/Actions/Show Ad Action")]
public class ShowAdAction : CALTATRO.BaseAction
{
    public override void PerformAction()
    {
    }
}
