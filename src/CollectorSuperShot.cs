/*
 * Super shot that counts objects tagged targetTag touched during one ball and rechecks the tiers
 * after each hit. Other tags are ignored rather than breaking the count, and the count resets when
 * the ball completes.
 */
using UnityEngine;

using Aurora;

[AddComponentMenu("Aurora/Game/Scoring/Bonus/Super Shots/Collector")]
public class CollectorSuperShot : BaseSuperShot
{
    int hitCount = 0;

    public string targetTag = "energy";

    protected override float Value { get { return (float)hitCount + 0.1f; } }

    public override void NotifyBallComplete()
    {
        hitCount = 0;
        StartNewShot();
    }

    public override void NotifyInteraction(GameObject prop)
    {
        if (prop.tag == targetTag)
        {
            hitCount++;
            PotentialShotMade();
        }
    }
}
