/*
 * Holds the parts of a level marker. SetDrawOrder staggers the render queue of every child
 * renderer, inactive ones included, so that renderers farther along z draw first.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Aurora/Menues/Level Selection Data")]
public class LevelSelectionData : MonoBehaviour
{
    public GameObject index;
    public GameObject lockedIndex;
    public GameObject rainbow;
    public GameObject lockedRainbow;
    public GameObject splat;
    public GameObject[] achievedStars;
    public GameObject[] lockedStars;

    public void SetDrawOrder()
    {
        // furthest first, so that the nearest renderers are drawn last
        List<Renderer> renderers = new List<Renderer>(GetComponentsInChildren<Renderer>(true));
        // Sorts by descending z, so renderers at z 5, 2 and 0 get offsets 0, 1 and 2.
        renderers.Sort(delegate(Renderer x, Renderer y)
        {
            return y.transform.position.z.CompareTo(x.transform.position.z);
        });

        int offset = 0;
        foreach (Renderer renderer in renderers)
        {
            // Adds to the current queue, so each further call raises the queues again.
            renderer.material.renderQueue += offset;
            offset++;
        }
    }
}
