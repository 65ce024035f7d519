/*
 * When performed, takes the pocket's current ball, hides its trail, disables it and plays the
 * teleport animation forward. It then runs CountDown on the pocket. For delay seconds, CountDown
 * eases the ball's speed toward maxSpeed. Afterwards it plays the animation backwards from its
 * end, restores the trail and ball, and calls TriggerBallEnter. The ball and timer fields are
 * shared between the two methods.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Aurora/Game/Actions/Ball Re-Enter")]
public class BallReenterAction : CALTATRO.BaseAction
{
	private AuroraBall ball;
	private float timer;
	public float delay = 0.5f;
	private float maxSpeed = 1;
	
	private IEnumerator CountDown()
	{
		while (timer > 0)
		{
			timer -= Time.deltaTime;
			
			float currentSpeed = ball.rigidbody.velocity.magnitude;
			float targetSpeed = Mathf.Min(currentSpeed, maxSpeed);			
			// targetSpeed is the smaller of the current speed and maxSpeed; for example, 5 becomes
			// 1. The blend weight comes from LinearStep on the remaining timer.
			float newSpeed = Mathf.Lerp(currentSpeed, targetSpeed, CALTATRO.Math.LinearStep(delay, 0, timer));
			
			// Only the magnitude changes; the ball keeps its direction of travel.
			Vector3 movementDirection = ball.rigidbody.velocity.normalized;
			ball.rigidbody.velocity = movementDirection * newSpeed;
			
			yield return null;
		}
		
		ball.animationController.Stop();
		AnimationState state = ball.animationController["teleport_enter_exit"];
		// Starting at normalizedTime 1 with speed -2 plays the enter clip backwards from its end
		// at double rate.
		state.normalizedTime = 1;
		state.speed = -2;
		ball.animationController.Play("teleport_enter_exit", PlayMode.StopAll);
		ball.Trail.Visible = true;
		ball.enabled = true;
		
		Pocket pocket = StickyController.Instance.pocket;
		if (pocket != null)
		{
			pocket.TriggerBallEnter();
		}

		yield break;
	}
	
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction ()
	{
		Pocket pocket = StickyController.Instance.pocket;
		// The ball is disabled for the whole countdown, so a second call during a re-entry does
		// nothing.
		if (pocket != null && pocket.Current.enabled)
		{
			ball = pocket.Current;
			ball.Trail.Visible = false;
			ball.animationController.Stop();
			ball.enabled = false;
			AnimationState state = ball.animationController["teleport_enter_exit"];
			// Resets speed and time because a previous CountDown leaves the state reversed at
			// speed -2.
			state.speed = 1;
			state.time = 0;
			ball.animationController.Play("teleport_enter_exit", PlayMode.StopAll);
			
			timer = delay;
			// The coroutine runs on the pocket rather than on this action.
			pocket.StartCoroutine(CountDown());
		}
	}
	
	private void PauseAllTears(bool pause)
	{
		GameObject[] holes = GameObject.FindGameObjectsWithTag("hole");
		foreach (GameObject hole in holes)
		{
			AnimatedTear tear = hole.GetComponent<AnimatedTear>();
			if (tear != null)
			{
				tear.Pause(pause);
			}
		}
	}
}
