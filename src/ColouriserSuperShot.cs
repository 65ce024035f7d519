/*
 * Super shot that counts waves, where a wave is every peg in the scene's SyncCurrentColourWithPegs
 * changing colour. Each completed wave rechecks the tiers. A colour change or the end of a ball
 * discards partial progress.
 */
using UnityEngine;

using Aurora;

[AddComponentMenu("Aurora/Game/Scoring/Bonus/Super Shots/Colouriser")]
public class ColouriserSuperShot : BaseSuperShot
{
    int wavesCleared;
    int pegsCleared;
    SyncCurrentColourWithPegs pegs;

    protected override float Value { get { return (float)wavesCleared + 0.1f; } }

    public void Start()
    {
        // Looked up once at Start; NotifyPegColourChange uses the length of its pegs array as the
        // wave size.
        pegs = FindObjectOfType(typeof(SyncCurrentColourWithPegs)) as SyncCurrentColourWithPegs;
    }

    public override void NotifyColourChanged()
    {
        pegsCleared = 0;
    }

    public override void NotifyBallComplete()
    {
        pegsCleared = 0;
        wavesCleared = 0;
        StartNewShot();
    }

    public override void NotifyPegColourChange()
    {
        pegsCleared++;

        // Example: with 12 pegs, the twelfth change since the last reset completes a wave and
        // restarts the count.
        if (pegsCleared == pegs.pegs.Length)
        {
            wavesCleared++;
            pegsCleared = 0;
            PotentialShotMade();
        }
    }
}
