/*
 * Abstract base for in-app billing managers. It exposes a static Instance, a flag stored in
 * PlayerPrefs and a loading spinner object.
 */
using UnityEngine;

public abstract class FreemiumManager : MonoBehaviour
{
    static FreemiumManager instance = null;

    public CALTATRO.BoolFromPlayerPrefs storage;
    public GameObject loadingSpinner;

    public static FreemiumManager Instance { get { return instance; } }
}
