/*
 * Holds the popup distance units from its parent, along a direction Initialise sets to point away
 * from the pocket's current ball. With no pocket, the direction stays up. The popup destroys
 * itself once it has no parent.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/HUD/Score Popup")]
public class ScorePopup : MonoBehaviour
{
    public float distance = 0f;
	
    Vector3 direction = Vector3.up;

    public void Initialise()
    {
        Pocket p = StickyController.Instance.pocket;

        if (p != null)
        {
            Vector3 ballPosition = p.Current.transform.position;

            direction = transform.parent.position - ballPosition;
            direction.Normalize();
        }
    }

    public void Update()
    {
        if (transform.parent == null)
        {
            Destroy(gameObject);
            return;
        }

        transform.position = transform.parent.position + (direction * distance);
    }
}
