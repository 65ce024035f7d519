/*
 * Keeps one AnimatedTear expression showing at a time, looked up by GameObject name. Awake builds
 * the lookup and starts the first array entry; Play swaps to another.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Aurora/Game/HUD/Facial Expressions")]
public class FacialExpressions : MonoBehaviour
{
    /// <summary>
    /// Searches for the object tagged expressions on every access rather than caching it.
    /// </summary>
    public static FacialExpressions Instance { get { return GameObject.FindWithTag("expressions").GetComponent<FacialExpressions>(); } }

    public AnimatedTear[] expressions;
    AnimatedTear current;
    Dictionary<string, AnimatedTear> lookup = new Dictionary<string, AnimatedTear>();

    public void Awake()
    {
        // Dictionary.Add throws if two expressions share a name.
        foreach (AnimatedTear tear in expressions)
            lookup.Add(tear.name, tear);

        current = expressions[0];
        current.gameObject.active = true;
        current.Play();
    }

    public void Play(string name)
    {
        AnimatedTear tear = null;
        // Unknown names, including an empty string, leave the current expression playing.
        if (lookup.TryGetValue(name, out tear))
        {
            current.gameObject.SetActiveRecursively(false);
            current = tear;
            tear.gameObject.active = true;
            tear.Play();
        }
    }
}
