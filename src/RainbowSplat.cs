/*
 * Rainbow pickup that hands collection to the RainbowBitSequence in Sequence on any trigger entry.
 * The sequence then runs onCollected, hides this splat and spawns the next one. Sequence must be
 * set first, which RainbowBitSequence.Start does.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Scoring/Bonus/Rainbow Bits/Rainbow Splat")]
public class RainbowSplat : MonoBehaviour
{
    public NMManualInvoker onEnter;
    public NMManualInvoker onExit;
    public NMManualInvoker onCollected;

    private RainbowBitSequence sequence;

    public RainbowBitSequence Sequence { get { return sequence; } set { sequence = value; } }

    public void OnTriggerEnter()
    {
        Sequence.OnCollect();
    }
}
