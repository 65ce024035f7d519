/*
 * Captures a ball that enters the trigger while it is open. The ball is deactivated, the teleport
 * animation plays forward, and over delay seconds the ball is pulled from its entry point toward
 * this portal. exit.Exit then receives it. The exit closes its attached entrance, which reopens
 * when a ball leaves its trigger, so an arriving ball is not captured again until it has moved
 * off. Only one ball is tracked here at a time.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Interactions/Portal/Entrance")]
public class PortalEntrance : MonoBehaviour
{
    public PortalExit exit;

    public NMManualInvoker onEnter;

    public float delay = 0.5f;

    bool isOpen = true;

    public bool IsOpen
    {
        get { return isOpen; }
    }

    AuroraBall ball;
    float timer = 0f;

    Vector3 initialPosition = Vector3.zero;

    public void Open()
    {
        isOpen = true;
    }

    public void Update()
    {
        if (ball != null)
        {
            timer -= Time.deltaTime;

            var deltaT = 1f - CALTATRO.Math.SmoothStep(0, delay, timer);

            var result = Vector3.Lerp(initialPosition, transform.position, deltaT);
            // Keeps the ball's own z, so only X and Y are pulled toward the portal.
            result.z = ball.transform.position.z;

            ball.transform.position = result;

            if (timer < 0f)
            {
                exit.Exit(ball);

                // Clearing the ball ends the pull, so Update stops moving it after the handoff.
                ball = null;
            }
        }
    }

    public void Close()
    {
        isOpen = false;
    }

    public void OnTriggerEnter(Collider collider)
    {
        if (isOpen && collider.GetComponent<AuroraBall>() != null)
        {
            ball = collider.GetComponent<AuroraBall>();

            ball.gameObject.active = false;

            timer = delay;

            initialPosition = ball.transform.position;

            ball.Trail.Visible = false;

            onEnter.Invoke();

            ball.animationController.Stop();

            var state = ball.animationController["teleport_enter_exit"];

            state.speed = 1f;
            // Rewinds the clip so it plays forward from the start, even after an exit left it
            // reversed.
            state.time = 0f;

            ball.animationController.Play("teleport_enter_exit", PlayMode.StopSameLayer);
        }
    }

    public void OnTriggerExit(Collider collider)
    {
        var b = collider.GetComponent<AuroraBall>();

        if (b != null)
        {
            Open();
        }
    }
}
