/*
 * Pushes a ball inside the trigger along this object's right axis at power by attaching one shared
 * PushAlongAxisAffector. Start and stop are reported to AvailableBonuses. Update refreshes the
 * affector from the transform each frame, so rotating the object turns the wind. One ball is
 * tracked, and a new arrival replaces the previous one.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Interactions/Wind")]
public class Wind : MonoBehaviour
{
    AuroraBall ball;

    public float power = 5f;

    PushAlongAxisAffector affector = new PushAlongAxisAffector();

    public void Update()
    {
        affector.power = power;
        affector.axis = transform.right;
    }

    public void OnTriggerEnter(Collider collider)
    {
        var b = collider.GetComponent<AuroraBall>();

        if (b != null)
        {
            Remove();
            Add(b);
        }
    }

    public void OnTriggerExit(Collider collider)
    {
        // Only the tracked ball's exit detaches the affector. Other balls leaving are ignored.
        if (collider.GetComponent<AuroraBall>() == ball)
            Remove();
    }

    public void OnDisable()
    {
        Remove();
    }

    void Add(AuroraBall ball)
    {
        this.ball = ball;

        ball.AddAffector(affector);
        AvailableBonuses.Instance.NotifyInteractionStart(this.gameObject);
    }

    void Remove()
    {
        if (ball != null)
        {
            ball.RemoveAffector(affector);
            AvailableBonuses.Instance.NotifyInteractionStop(this.gameObject);
            ball = null;
        }
    }
}
