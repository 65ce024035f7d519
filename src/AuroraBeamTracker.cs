/*
 * Lets the player place and show the beam by touch. It also runs the beam's accelerometer steering
 * every frame through AuroraBeam.UpdateDisabled, whether or not the beam itself is enabled.
 * Handlers on the required NMClickable are attached in OnEnable and detached in OnDisable. While
 * the clickable is held, the beam root follows the touch's x, and the root stays shown until the
 * click ends. Both touch handlers do nothing while the launcher has more than two children.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Beam/Aurora Beam Tracker")]
[RequireComponent(typeof(NMClickable))]
public class AuroraBeamTracker : MonoBehaviour
{
    public NMClickable clickable;
    public Camera sceneCamera;
    public GameObject beamRoot;
    public AuroraBeam beam;
    public Transform launcher;

    public Vector2 availableRegion = new Vector2(2, 22);

    /// <summary>
    /// Runs when the component is added or reset in the editor, filling in the required clickable.
    /// </summary>
    public void Reset()
    {
        clickable = GetComponent<NMClickable>();
    }

    public void OnEnable()
    {
        clickable.OnClickedChanged += HandleClickableOnClickedChanged;
        clickable.OnEnterChanged += HandleClickableOnEnterChanged;
    }

    public void Hide()
    {
        beamRoot.SetActiveRecursively(false);
    }

    public void Update()
    {
        beam.UpdateDisabled();
    }

    public void OnDisable()
    {
        clickable.OnEnterChanged -= HandleClickableOnEnterChanged;
        clickable.OnClickedChanged -= HandleClickableOnClickedChanged;
    }

    void HandleClickableOnEnterChanged(NMClickable source, NMClickable.EventState state, NMTouchTracker.Touch touch)
    {
        if (!source.Clicked)
            return;

        if (launcher.GetChildCount() > 2)
            return;

        Ray camRay = sceneCamera.ScreenPointToRay(touch.position);
        RaycastHit intersection;
        clickable.collider.Raycast(camRay, out intersection, float.MaxValue);

        Vector3 position = beamRoot.transform.position;
        position.x = intersection.point.x;
        beamRoot.transform.position = position;
    }

    void HandleClickableOnClickedChanged(NMClickable source, NMClickable.EventState state, NMTouchTracker.Touch touch)
    {
        if (launcher.GetChildCount() > 2)
            return;

        bool shouldBeActive = state != NMClickable.EventState.Ended;
        if (beamRoot.active != shouldBeActive)
            beamRoot.SetActiveRecursively(state != NMClickable.EventState.Ended);
    }
};
