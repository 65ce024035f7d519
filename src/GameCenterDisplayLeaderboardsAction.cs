/*
 * Menu action with an empty PerformAction, so triggering it does nothing.
 */
using UnityEngine;

[AddComponentMenu("Aurora/GREE/Actions/Display Leaderboards")]
public class GameCenterDisplayLeaderboardsAction : CALTATRO.BaseAction
{
    public override void PerformAction()
    {
    }
}
