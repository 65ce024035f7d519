/*
 * Bonus whose value is balls completed minus objects tagged hole that were touched, plus 0.1; 5
 * balls and 2 holes give 3.1. Only ball completion calls ValueIncreased, so a hole hit takes
 * effect at the next ball end.
 */
using UnityEngine;

using Aurora;

[AddComponentMenu("Aurora/Game/Scoring/Bonus/Hole Counter")]
public class HoleCounter : BaseBonus
{
    int ballsComplete;
    int adorasLost;

    protected override float Value { get { return (float)ballsComplete - (float)adorasLost + 0.1f; } }

    public override void NotifyBallComplete()
    {
        ballsComplete++;
        ValueIncreased();
    }

    public override void NotifyInteraction(GameObject prop)
    {
        if (prop.tag == "hole")
            adorasLost++;
    }
}
