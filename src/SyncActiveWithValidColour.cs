/*
 * Spawns a child copy of prefab at Start. Each frame it tints the copy by the colour index from
 * colour and shows it only while colour reports CanUpgrade. The copy is shown or hidden only when
 * that state changes, so its animation is not restarted every frame.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Utility/Sync Active With Valid Colour")]
public class SyncActiveWithValidColour : MonoBehaviour
{
    /// <summary>
    /// Indexed by the integer value of the colour enum, so the array needs an entry for every
    /// colour that can occur.
    /// </summary>
    public Color32[] tints = new Color32[]
    {
        new Color32(255, 255, 255, 255),
        new Color32(73, 219, 34, 255),
        new Color32(37, 147, 255, 255),
        new Color32(126, 77, 245, 255),
        new Color32(247, 142, 18, 255),
        new Color32(242, 13, 57, 255),
    };

    public GameObject prefab;
    public SyncColourIndex colour;

    GameObject target;

    public void Start()
    {
        target = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
        target.transform.parent = transform;
        target.SetActiveRecursively(false);
    }

    public void Update()
    {
        bool shouldBeOn = colour.CanUpgrade;
        // The tint is applied every frame even while hidden, so the copy already has the right
        // colour when it appears.
        target.renderer.material.color = tints[(int)colour.Colour];

        if (shouldBeOn != target.active)
        {
            if (shouldBeOn)
            {
                target.SetActiveRecursively(true);
                // Plays the default clip and stops any others. Hiding stops the animation, so each
                // appearance starts fresh.
                target.animation.Play(PlayMode.StopAll);
            }
            else
            {
                target.animation.Stop();
                target.SetActiveRecursively(false);
            }
        }
    }
}
