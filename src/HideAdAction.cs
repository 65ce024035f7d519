/*
 * Menu action with an empty PerformAction body, so it has no effect when performed.
 */
using UnityEngine;

[AddComponentMenu("Aurora/In-App Billing/Actions/Hide Ad Action")]
public class HideAdAction : CALTATRO.BaseAction
{
    public override void PerformAction()
    {
    }
}
