/*
 * Super shot that counts consecutive hits on non-activated pegs within one ball. Hitting an
 * activated peg, or any object whose tag is not in safeTags, breaks the chain and starts a new
 * shot.
 */
using UnityEngine;

using Aurora;

[AddComponentMenu("Aurora/Game/Scoring/Bonus/Super Shots/Chain Shot")]
public class ChainShot : BaseSuperShot
{
    public string[] safeTags = new string[] { "Untagged" };

    int hitCount;

    /// <summary>
    /// Reports the hit count plus 0.1, so three hits give 3.1.
    /// </summary>
    protected override float Value { get { return hitCount + 0.1f; } }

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
                StartNewShot();
            }
            else
            {
                hitCount++;
                PotentialShotMade();
            }
        }
        else if (System.Array.IndexOf(safeTags, prop.tag) == -1)
        {
            hitCount = 0;
            StartNewShot();
        }
    }
}
