/*
 * Fires the created invoker on enable. On disable it fires collected if a trigger entered while
 * enabled, and destroyed otherwise. The flag is cleared on each enable, so each disable reports
 * exactly one outcome.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Scoring/Pickup Audio")]
public class PickupAudio : MonoBehaviour
{
    public NMManualInvoker created;
    public NMManualInvoker destroyed;
    public NMManualInvoker collected;

    bool wasCollected;

    public void OnEnable()
    {
        created.Invoke();
        wasCollected = false;
    }

    public void OnTriggerEnter()
    {
        wasCollected = true;
    }

    public void OnDisable()
    {
        if (wasCollected)
            collected.Invoke();
        else
            destroyed.Invoke();
    }
}
