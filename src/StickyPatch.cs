/*
 * Registers itself with StickyController while something collides with it and unregisters on
 * collision exit or when disabled. Only OnDisable checks that the controller still exists. The
 * collision handlers assume it does.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Interactions/Sticky/Controller")]
public class StickyPatch : MonoBehaviour
{
    public void OnDisable()
    {
        if (StickyController.Instance != null)
        {
            StickyController.Instance.RemovePatch(this);
        }
    }

    public void OnCollisionEnter()
    {
        StickyController.Instance.AddPatch(this);
    }

    public void OnCollisionExit()
    {
        StickyController.Instance.RemovePatch(this);
    }
}
