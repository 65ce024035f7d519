/*
 * Counts interactions with props whose tag equals propTag and checks thresholds after each one.
 * Value adds 0.1, so 3 hits report 3.1.
 */
using UnityEngine;
using Aurora;

[AddComponentMenu("Aurora/Game/Scoring/Bonus/Environment Interaction")]

public class EnvironmentInteractionBonus : BaseBonus
{
    int hits = 0;

	public string propTag=string.Empty;

    protected override float Value
    {
        get 
        {
            return hits + 0.1f;
        }
    }

    public override void NotifyInteraction(GameObject prop)
    {
        if (prop.tag == propTag)
        {
            hits++;
            ValueIncreased();
        }
    }
}
