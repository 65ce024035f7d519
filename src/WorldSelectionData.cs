/*
 * Holds the parts, level entries, tint colours and unlocked flag of a world set in the inspector;
 * it has no behaviour of its own.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Menues/World Selection Data")]
public class WorldSelectionData : MonoBehaviour
{
    public GameObject[] trailPeices;
    public Color[] tintColours;
    public LevelSelectionData[] levels;

    public Transform icon;
    public Transform iconLocked;
    public GameObject informationParent;
    public GameObject trolley;

    public bool unlocked = false;
}
