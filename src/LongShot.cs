/*
 * Super shot that measures the distance between consecutive hits on non-activated pegs. Each hop
 * is checked against the tiers on its own, and a new shot starts right after, so every hop can
 * pay. Activated pegs and tags not in safeTags break the pairing, so the next peg becomes a fresh
 * start point.
 */
using UnityEngine;

using Aurora;

[AddComponentMenu("Aurora/Game/Scoring/Bonus/Super Shots/Long Shot")]
public class LongShot : BaseSuperShot
{
    public string[] safeTags = new string[] { "Untagged" };

    float lastDistance;
    int hitCount;
    Vector3 lastPosition = Vector3.zero;

    protected override float Value { get { return lastDistance; } }

    public override void NotifyBallComplete()
    {
        hitCount = 0;
        StartNewShot();
    }

    public override void NotifyInteraction(GameObject prop)
    {
        if (prop.tag == "peg")
        {
            if (prop.GetComponent<SyncColourIndex>().Activated)
            {
                hitCount = 0;
            }
            else
            {
                // The first peg after a break only records a position, because a distance needs a
                // previous peg. Example: pegs at (0,0,0) then (3,4,0) give a lastDistance of 5.
                if (hitCount != 0)
                {
                    lastDistance = Vector3.Distance(prop.transform.position, lastPosition);
                    PotentialShotMade();
                    // Resetting the tiers right after the check lets the next hop pay even if it
                    // meets the same tier.
                    StartNewShot();
                }
                hitCount++;
                lastPosition = prop.transform.position;
            }
        }
        else if (System.Array.IndexOf(safeTags, prop.tag) == -1)
        {
            hitCount = 0;
        }
    }
}
