/*
 * Receives a ball from a PortalEntrance and moves it to this exit's X and Y. It plays the teleport
 * clip in reverse and, after delay seconds, reactivates the ball with its trail shown. Reset links
 * a PortalEntrance on the same GameObject, and Exit closes it.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Interactions/Portal/Exit")]
public class PortalExit : MonoBehaviour
{
    public PortalEntrance attachedEntrance;

    public NMManualInvoker onExit;

    AuroraBall ball;
    float timer = 0f;

    public float delay = 0.5f;

    public void Reset()
    {
        attachedEntrance = GetComponent<PortalEntrance>();
    }

    public void Update()
    {
        if (ball != null)
        {
            timer -= Time.deltaTime;

            if (timer < 0f)
            {

                // Restores the trail object first, then the ball, reversing what Exit and the
                // entrance switched off.
                ball.Trail.gameObject.SetActiveRecursively(true);
                ball.gameObject.active = true;

                ball.Trail.Visible = true;

                ball = null;
            }
        }
    }

    public void Exit(AuroraBall ball)
    {
        // Bodge to stop portal's being executed twice!

        if (ball.Trail.gameObject.active == true)
        {
            attachedEntrance.Close();

            onExit.Invoke();

            ball.Trail.gameObject.SetActiveRecursively(false);

            var pos = ball.transform.position;

            pos.x = transform.position.x;
            pos.y = transform.position.y;

            ball.transform.position = pos;

            timer = delay;

            this.ball = ball;

            ball.animationController.Stop();

            var state = ball.animationController["teleport_enter_exit"];

            // Starting at the clip's end with speed -1 plays the entry animation backwards as the
            // exit effect.
            state.normalizedTime = 1.0f;

            state.speed = -1f;

            ball.animationController.Play("teleport_enter_exit", PlayMode.StopSameLayer);
        }
    }
}
