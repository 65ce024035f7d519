/*
 * Points the BoundedCameraFollow at the pocket's current ball whenever the Pocket raises
 * OnNewBallSpanwed. Reset fills both references from the scene. The handler is subscribed on
 * enable and unsubscribed on disable, so both fields must be set before OnEnable.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Level/Camera Focus Controller")]
public class CameraFocusController : MonoBehaviour
{
	public BoundedCameraFollow cameraFollow;
	public Pocket pocket;
	
	public void Reset()
	{
		cameraFollow = FindObjectOfType(typeof(BoundedCameraFollow)) as BoundedCameraFollow;
		pocket = FindObjectOfType(typeof(Pocket)) as Pocket;
	}
	
	public void OnEnable()
	{
		pocket.OnNewBallSpanwed += FollowBall;
	}
	
	public void OnDisable()
	{
		pocket.OnNewBallSpanwed -= FollowBall;
	}
	
	void FollowBall()
	{
		cameraFollow.target = pocket.Current.transform;
	}
}
