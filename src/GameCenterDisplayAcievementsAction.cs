/*
 * Menu action whose PerformAction is empty, so triggering it has no effect.
 */
using UnityEngine;

[AddComponentMenu("Aurora/GREE/Actions/Display Achievements")]
public class GameCenterDisplayAcievementsAction : CALTATRO.BaseAction
{
    public override void PerformAction()
    {
    }
}
