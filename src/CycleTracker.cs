/*
 * Counts completed colour cycles by copying ColourSequence.Instance.CurrentLevel on each colour
 * change, and checks thresholds only when that count changes.
 */
using Aurora;
using UnityEngine;

[AddComponentMenu("Aurora/Game/Scoring/Bonus/Cycle Tracker")]
public class CycleTracker : BaseBonus
{
    int cyclesCompleted;

    protected override float Value
    {
        get 
        {
            return cyclesCompleted;
        }
    }

    public override void NotifyColourChanged()
    {
        int old = cyclesCompleted;
        cyclesCompleted = ColourSequence.Instance.CurrentLevel;
        if (cyclesCompleted != old)
        {
            ValueIncreased();
        }
    }
}
