/*
 * Counts a round down from the world's configured duration once StartTicking is called. Warning
 * invokers fire as time falls past each entry of timerWarningTimes, and matching cancel invokers
 * fire when IncreaseTime lifts time back above one. Dropping below zero stops the clock and fires
 * onRoundComplete. While ticking, the remaining time is also pushed to the current ball's trail
 * each frame.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Round")]
public class GameRound : MonoBehaviour
{
    public Pocket pocket;
    public NMManualInvoker onRoundComplete;
    public NMManualInvoker[] onTimerWarning;
    public NMManualInvoker[] onTimerWarningCancel;
    /// <summary>
    /// Index i here pairs with onTimerWarning[i] and onTimerWarningCancel[i], so all three arrays
    /// must be the same length.
    /// </summary>
    public float[] timerWarningTimes = new float[] {0.0f, 5.0f, 20.0f};

    float duration;
    float time;
    bool ticking;

    public float TimeRemaining
    {
        get { return time; }
    }

    public bool Ticking
    {
        get { return ticking; }
    }

    public float Duration
    {
        get { return duration; }
    }

    public void Start()
    {
        CurrentLevel.WorldInfo worldInfo = CurrentLevel.Instance.LookupWorldInfo(CurrentLevel.Instance.World);
        duration = worldInfo.roundDuration;
        ResetTime();
    }

    public void ResetTime()
    {
        ticking = false;
        time = duration;
    }

    public void StartTicking()
    {
        ticking = true;
    }

    public void StopTicking()
    {
        ticking = false;
    }

    public void IncreaseTime(float increase)
    {
        for (int i = 0; i < timerWarningTimes.Length; ++i)
        {
            // A cancel fires only on an upward crossing, tested on the unclamped sum: from 3 s,
            // adding 4 crosses the 5 s mark and cancels that warning but not the 20 s one.
            if (time < timerWarningTimes[i] && time + increase >= timerWarningTimes[i])
                onTimerWarningCancel[i].Invoke();
        }

        time += increase;
        time = Mathf.Min(time, duration);
        Debug.Log("TIME EXTENDED! " + increase + " : " + time);
    }

    public void Update()
    {
        if (ticking)
        {
            float lastTime = time;
            time -= Time.deltaTime;

            for (int i = 0; i < timerWarningTimes.Length; ++i)
            {
                // A warning fires only on a downward crossing: going from 5.01 to 4.99 fires the 5
                // s warning once.
                if (lastTime > timerWarningTimes[i] && time <= timerWarningTimes[i])
                    onTimerWarning[i].Invoke();
            }

            if (time < 0.0f)
            {
                // Clearing ticking first makes later frames skip this block, so completion fires
                // once per StartTicking.
                ticking = false;
                time = 0.0f;
                onRoundComplete.Invoke();
            }

            if (pocket.Current != null )
                if( pocket.Current.Trail != null )
                    pocket.Current.Trail.TimeRemaining = Mathf.Clamp(time, 0.0f, duration);
        }
    }
}
