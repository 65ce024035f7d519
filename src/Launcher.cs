/*
 * Launches the pocket's current ball by a tap or an upward flick, and lets a held touch drag the
 * launcher sideways. The clicked-changed handler records where a touch starts, projected onto the
 * background collider, and launches on a release within tapMaxLength. While the touch is held,
 * Update moves the launcher by the horizontal drag. It also runs a flick state machine on the
 * projected touch's vertical position and speed, and a release while that machine is Valid
 * launches.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Beam/Launcher")]
[RequireComponent(typeof(NMClickable))]
public class Launcher : MonoBehaviour
{
    public NMClickable clickable;
    public NMTouchTracker touchTracker;
    public Camera sceneCamera;
    public Pocket pocket;
    public float launchSpeed = 10;

    public Vector2 availableRegion = new Vector2(2, 22);
    public NMManualInvoker onBallLaunched;

    public Collider backgroundCollider;

    public float tapMaxLength = 0.1f;

    public float minFlickDistance = 1.0f;
    public float targetFlickSpeed = 7.0f;

    /// <summary>
    /// Time.time when the current touch began; both the tap rule and the drag rule measure from it.
    /// </summary>
    float tapTime;
    Vector3 originalLaunchPosition = Vector3.zero;
    /// <summary>
    /// Touch positions are projections onto the background collider, with x clamped to
    /// availableRegion (2..22 by default).
    /// </summary>
    Vector3 projectedTouchBeginPosition = Vector3.zero;
    Vector3 lastProjectedTouchPosition = Vector3.zero;
    
    FlickState flickState = FlickState.Waiting;
    enum FlickState
    {
        Waiting = 0,
        Started = 1,
        Failed = 2,
        Valid = 3
    }

    public void Reset()
    {
        clickable = GetComponent<NMClickable>();
    }

    public void OnEnable()
    {
        clickable.OnClickedChanged += HandleClickableOnClickedChanged;
    }

    public void Update()
    {
        float tapLength = Time.time - tapTime;
        if (clickable.Clicked)
        {
            Ray camRay1 = sceneCamera.ScreenPointToRay(touchTracker[0].position);
            RaycastHit intersection;
            backgroundCollider.Raycast(camRay1, out intersection, float.MaxValue);

            // Dragging starts only once a touch outlasts a tap, so a short tap never shifts the
            // launcher. The shift is relative, so the launcher keeps its offset from the finger
            // rather than jumping under it.
            if (tapLength > tapMaxLength)
            {
                float projectedTouchPosition = Mathf.Clamp(intersection.point.x, availableRegion.x, availableRegion.y);
                float delta = projectedTouchPosition - projectedTouchBeginPosition.x;
                Vector3 position = transform.position;
                position.x = originalLaunchPosition.x + delta;
                transform.position = position;
            }

            // Vertical speed of the projected touch in units per second; moving from y 1.0 to 1.2
            // in a 0.02 s frame gives 10, above the default target of 7.
            float flickSpeed = intersection.point.y - lastProjectedTouchPosition.y;
            flickSpeed = Time.deltaTime > 0.0f ? flickSpeed / Time.deltaTime : 0.0f; // Speed in units per second

            float flickDistance = intersection.point.y - transform.position.y;

            // A flick must start near the launcher (less than minFlickDistance above it) while
            // moving up fast, then pass that distance while still fast. Slowing down or falling
            // back below the distance returns to Waiting.
            switch (flickState)
            {
                case FlickState.Waiting:
                    if (flickDistance < minFlickDistance && flickSpeed > targetFlickSpeed)
                        flickState = FlickState.Started;
                    break;
                case FlickState.Started:
                    if (flickSpeed < targetFlickSpeed)
                        flickState = FlickState.Waiting;
                    else if (flickDistance > minFlickDistance)
                        flickState = FlickState.Valid;
                    break;
                case FlickState.Valid:
                    if (flickSpeed < targetFlickSpeed)
                        flickState = FlickState.Waiting;
                    else if ( flickDistance < minFlickDistance )
                        flickState = FlickState.Waiting;
                    break;
            }

            lastProjectedTouchPosition = intersection.point;
            lastProjectedTouchPosition.x = Mathf.Clamp(lastProjectedTouchPosition.x, availableRegion.x, availableRegion.y);
        }
        else
        {
            // On release only a Valid flick launches here, and the state resets for the next touch
            // whatever it was.
            if (flickState == FlickState.Valid)
                Launch();

            flickState = FlickState.Waiting;
        }
    }

    void Launch()
    {
        GameObject ball = pocket.Current.gameObject;
        ball.active = true;
        ball.transform.parent = pocket.transform;
        // An impulse of mass times launchSpeed adds launchSpeed to the ball's upward velocity
        // whatever its mass.
        ball.rigidbody.AddForce(Vector3.up * ball.rigidbody.mass * launchSpeed, ForceMode.Impulse);
        onBallLaunched.Invoke();
    }

    public void OnDisable()
    {
        clickable.OnClickedChanged -= HandleClickableOnClickedChanged;
    }

    void HandleClickableOnClickedChanged(NMClickable source, NMClickable.EventState state, NMTouchTracker.Touch touch)
    {
        if (state == NMClickable.EventState.Began)
        {
            tapTime = Time.time;

            Ray camRay1 = sceneCamera.ScreenPointToRay(touch.position);
            RaycastHit intersection;
            backgroundCollider.Raycast(camRay1, out intersection, float.MaxValue);

            originalLaunchPosition = transform.position;

            projectedTouchBeginPosition = intersection.point;
            projectedTouchBeginPosition.x = Mathf.Clamp(intersection.point.x, availableRegion.x, availableRegion.y);
            lastProjectedTouchPosition = projectedTouchBeginPosition;
        }
        else if (state == NMClickable.EventState.Ended)
        {
            float tapLength = Time.time - tapTime;
            // A tap launches straight from the handler, independent of the flick machine.
            if (tapLength <= tapMaxLength)
            {
                Launch();
            }
        }
    }
};
