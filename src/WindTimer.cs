/*
 * Bonus whose value is the seconds spent with at least one object tagged wind in contact. Start
 * and stop notifications add objects to a set and remove them. Update accumulates time and calls
 * ValueIncreased every frame while the set is non-empty.
 */
using System.Collections.Generic;

using UnityEngine;

using Aurora;

[AddComponentMenu("Aurora/Game/Scoring/Bonus/Wind Timer")]
public class WindTimer : BaseBonus
{
    float timer;
    HashSet<GameObject> affectors = new HashSet<GameObject>();

    protected override float Value { get { return timer; } }

    public void Update()
    {
        if (affectors.Count > 0)
        {
            timer += Time.deltaTime;
            ValueIncreased();
        }
    }

    public override void NotifyInteractionStart(GameObject prop)
    {
        // The set counts repeated starts from the same object once, and a single stop removes it.
        if (prop.tag == "wind" && !affectors.Contains(prop))
            affectors.Add(prop);
    }

    public override void NotifyInteractionStop(GameObject prop)
    {
        if (prop.tag == "wind")
            affectors.Remove(prop);
    }
}
