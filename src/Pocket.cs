/*
 * Runs the queue of balls for a level: it shuffles the parties, spawns each ball in turn on an
 * entrance rail, hands it to the beam launcher once the entrance animation reports in, and ends
 * the level after the last ball or when stopped early. The expected cycle is SpawnReady, then
 * TriggerBallEnter playing the rail animation, then BallEntered, then NextBall. StopLevel instead
 * slows the current ball to rest over one second before firing its completion event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Aurora/Game/Ball/Pocket")]
public class Pocket : MonoBehaviour
{
	public delegate void NewBallSpanwed();
	public event NewBallSpanwed OnNewBallSpanwed;
	
	#region Members.
	public AuroraBeamTracker beamRoot;
	public Transform[] supportersLocations;
	
	public Transform[] partyContainers;
	public float timePerAdora = 1.0f;
	
	public GameObject[] partyPrefabs;
	public GameObject[] partyShowers;
	public GameObject[] partyHiders;
	public GameObject[] faces;
	public GameObject[] names;

	public NMManualInvoker onLevelCompleted;
	public NMManualInvoker onLevelStopped;
	public NMManualInvoker onStopSequenceCompleted;
	public Transform partyEntranceFocus;
	public BoundedCameraFollow boundedCamera;
	
	public GameObject ballEntranceRail;
	public NMTimedOneShotInvoker partReadyTimer;
	
	public GameObject hudContainer;
	public ResourcePackage package;
	
	private int currentBall;
	private int balls = 5;
	private GameObject ballObject;
	private bool hidden;
	private bool newBall;
	#endregion
	#region Properties.
	public AuroraBall Current
	{
		get
		{
			// Null while hidden or before any ball exists, so callers must check it.
			return hidden || ballObject == null ? null : ballObject.GetComponent<AuroraBall>();
		}
	}
	#endregion
	#region Methods.
	public void Awake()
	{
		// At least one ball, even if the level info asks for none.
		balls = Mathf.Max(1, CurrentLevel.Instance.CurrentLevelInfo.adoras);
		
	
		// Fisher-Yates shuffle applied with the same swaps to six parallel arrays, so each party's
		// container, prefab, shower, hider, face and name stay matched; every array must be at
		// least as long as partyPrefabs.
		for (int i = partyPrefabs.Length - 1; i >= 0; i--)
		{
			int other = Random.Range(0, i + 1);
			
			Transform orderTmp = partyContainers[other];
			partyContainers[other] = partyContainers[i];
			partyContainers[i] = orderTmp;
			
			GameObject prefabTmp = partyPrefabs[other];
			partyPrefabs[other] = partyPrefabs[i];
			partyPrefabs[i] = prefabTmp;
			
			GameObject showTmp = partyShowers[other];
			partyShowers[other] = partyShowers[i];
			partyShowers[i] = showTmp;
			
			GameObject hideTmp = partyHiders[other];
			partyHiders[other] = partyHiders[i];
			partyHiders[i] = hideTmp;
			
			GameObject faceTmp = faces[other];
			faces[other] = faces[i];
			faces[i] = faceTmp;
			
			GameObject nameTmp = names[other];
			names[other] = names[i];
			names[i] = nameTmp;
		}
		
		// Parties beyond the ball count are moved to supporter spots offset by one index; with 5
		// balls, the party at index 5 goes to supportersLocations[4].
		for (int i = balls; i < partyPrefabs.Length; i++)
		{
			partyContainers[i].transform.position = supportersLocations[i-1].transform.position;
		}
		
		faces[0].active = true;
		names[0].active = true;
	}
	
	public void Start()
	{
		boundedCamera.target = partyEntranceFocus;
		
		// Skips index 0, the party whose ball spawns first.
		for (int i = 1; i < partyShowers.Length; i++)
		{
			partyShowers[i].active = true;
		}
		
		partReadyTimer.gameObject.active = true;
	}

	public void ResetPocket()
	{
		currentBall = 0;
	}
	
	public void HideBall()
	{
		hidden = true;
		beamRoot.Hide();
		beamRoot.enabled = false;
		ballObject.SetActiveRecursively(false);
	}

	public void NextBall()
	{
		hidden = false;
		beamRoot.Hide();
		beamRoot.enabled = false;
		
		// With 5 balls, the call after the fifth ball makes currentBall 5 and completes the level
		// instead of spawning.
		++currentBall;
		
		if (currentBall >= balls)
		{
			DestroyCurrentBall();
			onLevelCompleted.Invoke();
		}
		else
		{
			SpawnBall();
		}
	}
	
	private void DestroyCurrentBall()
	{
		if (ballObject != null)
		{
			Destroy(ballObject);
			
			// Notified only when a ball actually existed, so the first spawn does not count as a
			// completed ball.
			AvailableBonuses.Instance.NotifyBallComplete();
		}
	}
	
	private void SpawnBall()
	{
		DestroyCurrentBall();
		boundedCamera.target = partyEntranceFocus;
		SpawnReady();
	}

	public void PartyReady()
	{
		SpawnBall();
	}
	
	public void SpawnReady()
	{
		ballObject = Instantiate(partyPrefabs[currentBall], ballEntranceRail.transform.position, Quaternion.identity) as GameObject;
		ResourceAutoReference[] autoRefs = ballObject.GetComponentsInChildren<ResourceAutoReference>(true);
		foreach (ResourceAutoReference autoRef in autoRefs)
		{
			autoRef.package = package;
			autoRef.enabled = true;
		}
		
		Current.SpawnTrail();
		TriggerBallEnter();
		newBall = true;
	}

	public void TriggerBallEnter()
	{
		
		Vector3 beamPosition = beamRoot.launcher.localPosition;
		beamPosition.x = 0.0f;
		beamRoot.launcher.localPosition = beamPosition;
		
		beamRoot.enabled = false;
		beamRoot.Hide();
		beamRoot.enabled = false;
		
		// The ball is deactivated and its velocities zeroed before it is reparented to the rail,
		// so it rides the entrance animation without physics; the trail is switched off and back
		// on around the move.
		ballObject.active = false;
		ballObject.rigidbody.velocity = Vector3.zero;
		ballObject.rigidbody.angularVelocity = Vector3.zero;
		Current.Trail.gameObject.SetActiveRecursively(false);
		ballObject.transform.parent = ballEntranceRail.transform;
		ballObject.transform.localPosition = Vector3.zero;
		Current.Trail.gameObject.SetActiveRecursively(true);
		
		if (ballEntranceRail.animation.isPlaying)
		{
			ballEntranceRail.animation.Stop();
		}
		ballEntranceRail.animation.Play("ball_enter");
	}
	
	public void BallEntered()
	{
		beamRoot.launcher.gameObject.SetActiveRecursively(true);
		ballObject.transform.parent = beamRoot.launcher.transform;
		Vector3 position = ballObject.transform.localPosition;
		position.x = 0.0f;
		ballObject.transform.localPosition = position;
		
		// newBall makes the spawn notifications fire once per spawn, even if BallEntered runs
		// again for the same ball.
		if (newBall)
		{
			newBall = false;
			
			if (OnNewBallSpanwed != null)
			{
				OnNewBallSpanwed();
			}
			
			AvailableBonuses.Instance.NotifyNewBall();
			
			// The first ball of the level also starts the HUD animation and advances any tutorial
			// present.
			if (currentBall == 0)
			{
				hudContainer.animation.Play();
				
				TutorialSequence sequence = FindObjectOfType(typeof(TutorialSequence)) as TutorialSequence;
				if (sequence != null)
				{
					sequence.Advance();
				}
			}
		}
		
		beamRoot.enabled = true;
	}
	
	public void StopLevel()
	{
		onLevelStopped.Invoke();
		StartCoroutine(SlowDownBall());
	}
	
	private IEnumerator SlowDownBall()
	{
		GameRound round = FindObjectOfType(typeof(GameRound)) as GameRound;
		
		AuroraBall ball = ballObject.GetComponent<AuroraBall>();
		Trail trail = ball.Trail;
		
		trail.Burst();
		
		float timeToSlow = 1.0f;
		float time = 0.0f;
		
		Rigidbody body = ballObject.rigidbody;
		
		// Burst speed is scaled so the remaining burst time, capped by the round's remaining time,
		// plays out within timeToSlow; with 3 seconds remaining and a 1 second slow-down, speed is
		// 3 and the timer's delay shrinks by 2 before the timer is re-enabled.
		trail.BurstSpeed = Mathf.Min(round.TimeRemaining,  trail.timeRemainingAtBurst) / timeToSlow;
		trail.BurstEventTimer.delay = trail.BurstEventTimer.delay - trail.timeRemainingAtBurst + timeToSlow;
		trail.BurstEventTimer.OnEnable();
		Current.Stop();
		
		while (time < timeToSlow)
		{
			// The blend factor grows quadratically with elapsed time relative to
			// timeRemainingAtBurst, so damping starts gently and strengthens; after timeToSlow the
			// ball is zeroed outright.
			float t = time / trail.timeRemainingAtBurst;
			t *= t;
			
			body.velocity = Vector3.Lerp(body.velocity, Vector3.zero, t);
			body.angularVelocity = Vector3.Lerp(body.angularVelocity, Vector3.zero, t);

			time += Time.deltaTime;
			
			yield return null;
		}
		
		body.velocity = Vector3.zero;
		body.angularVelocity = Vector3.zero;

		trail.BurstSpeed = 1.0f;
		
		// One more frame passes before listeners are told the stop sequence is done.
		yield return null;
		
		onStopSequenceCompleted.Invoke();
	}
	#endregion
}
