/*
 * Relays this object's collision and trigger callbacks to child event invokers. Invokers cached at
 * Start are called directly, with the collision handlers run as coroutines. While the cached
 * arrays are still null, before Start has run, the message is instead broadcast by name down each
 * child's hierarchy.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Utility/Forward Collision Messages")]
public class ForwardCollisionMessages : MonoBehaviour
{
    NMCollisionVolumeEventInvoker[] collisionInvokers;
    NMTriggerVolumeEventInvoker[] triggerInvokers;

    public void Start()
    {
        // Passing true includes inactive children. The result is an empty array rather than null
        // when none exist, so after Start the broadcast fallback is no longer used.
        collisionInvokers = GetComponentsInChildren<NMCollisionVolumeEventInvoker>(true);
        triggerInvokers = GetComponentsInChildren<NMTriggerVolumeEventInvoker>(true);
    }

    public void OnCollisionEnter()
    {
        if (collisionInvokers != null)
        {
            foreach (var child in collisionInvokers)
                child.StartCoroutine(child.OnCollisionEnter());
        }
        else
            Forward("OnCollisionEnter");
    }

    public void OnCollisionExit()
    {
        if (collisionInvokers != null)
        {
            foreach (var child in collisionInvokers)
                child.StartCoroutine(child.OnCollisionExit());
        }
        else
            Forward("OnCollisionExit");
    }

    public void OnTriggerEnter()
    {
        if (triggerInvokers != null)
        {
            // Trigger handlers are called directly, unlike the collision ones.
            foreach (var child in triggerInvokers)
                child.OnTriggerEnter();
        }
        else
            Forward("OnTriggerEnter");
    }

    public void OnTriggerExit()
    {
        if (triggerInvokers != null)
        {
            foreach (var child in triggerInvokers)
                child.OnTriggerExit();
        }
        else
            Forward("OnTriggerExit");
    }

    void Forward(string message)
    {
        // Broadcasting to each direct child rather than to this object keeps this component's own
        // handler from being called again. DontRequireReceiver avoids errors when no child handles
        // the message.
        for (int i = 0; i < transform.GetChildCount(); i++)
            transform.GetChild(i).gameObject.BroadcastMessage(message, SendMessageOptions.DontRequireReceiver);
    }
}
