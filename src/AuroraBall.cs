/*
 * Drives a ball's rigidbody from a set of movement parameters that affectors may change each
 * frame, and relays its collisions and trigger contacts to the effect, bonus and voice systems.
 * Update rebuilds usedParameters by copying baseParameters and letting each registered affector
 * modify the copy in order; FixedUpdate then applies those values as mass-scaled forces and clamps
 * the speed. SpawnTrail must run before the first Update, since Update writes to the trail every
 * frame. Colour changes and rainbow pickups spawn or swap trail effects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Aurora/Game/Ball/Ball")]
[RequireComponent(typeof(Rigidbody))]
public class AuroraBall : MonoBehaviour
{
	#region Classes.
	[Serializable]
	public class Parameters
	{
		public Vector3 gravity = Vector3.zero;
		public Vector3 force = Vector3.zero;
		public float terminalVelocity = 15.0f;
		public float maximumAngularVelocity = float.MaxValue;

		/// <summary>
		/// Copies field by field into an existing instance, so Update can reuse one working object
		/// each frame instead of allocating a new one.
		/// </summary>
		public void Clone(ref Parameters clone)
		{
			clone.gravity = gravity;
			clone.force = force;
			clone.terminalVelocity = terminalVelocity;
			clone.maximumAngularVelocity = maximumAngularVelocity;
		}
		
		public Parameters Clone()
		{
			Parameters clone = new Parameters();
			Clone(ref clone);
			return clone;
		}
	}
	#endregion
	#region Members.
	public GameObject particleTrailPrefab, particleSuperTrailPrefab;
	
	public string auroraName;
	public PlayVoiceEffects voices;
	public GameObject onColourChangeEffect;
	[HideInInspector]
	public GameObject burst;
	
	public Animation animationController;
	
	private Trail trail;
	public Parameters baseParameters = new Parameters();
	/// <summary>
	/// Working copy rebuilt from baseParameters every Update; affectors only ever change this copy,
	/// never baseParameters.
	/// </summary>
	private Parameters usedParameters = new Parameters();
	private List<BaseBallAffector> affectors = new List<BaseBallAffector>();
	#endregion
	#region Properties.
	public float Radius
	{
		get
		{
			return GetComponent<SphereCollider>().radius;
		}
	}
	
	public Trail Trail
	{
		get
		{
			return trail;
		}
	}
	#endregion
	#region Methods.
	/// <summary>
	/// A duplicate registration is ignored, so one affector cannot apply twice in the same frame.
	/// </summary>
	public void AddAffector(BaseBallAffector affector)
	{
		if (affectors.Contains(affector))
		{
			return;
		}
		affectors.Add(affector);
	}
	
	public void RemoveAffector(BaseBallAffector affector)
	{
		affectors.Remove(affector);
	}
	
	public void SpawnTrail()
	{
		GameObject trailObject = Instantiate(particleTrailPrefab, transform.position, transform.rotation) as GameObject;
		trailObject.transform.parent = transform;
		trail = trailObject.GetComponent<Trail>();
		trail.CurrentColour = ColourSequence.Instance.Current;
	}

	public void Update()
	{
		trail.CurrentColour = ColourSequence.Instance.Current;
		// Resetting first keeps effects from compounding across frames, and affectors run in the
		// order they were added, which matters: inverting gravity then adding a sideways pull
		// gives -g + p, while the reverse order gives -(g + p).
		baseParameters.Clone(ref usedParameters);
		foreach (BaseBallAffector affector in affectors)
		{
			affector.Affect(ref usedParameters);
		}
	}

	public void FixedUpdate()
	{
		// Multiplying by mass turns the parameters into accelerations, so the ball's mass does not
		// change how quickly it speeds up.
		rigidbody.AddForce(usedParameters.gravity * rigidbody.mass);
		rigidbody.AddForce(usedParameters.force * rigidbody.mass);

		float currentSpeed = rigidbody.velocity.magnitude;
		// For example, at 20 units/s with a terminal velocity of 15, the impulse is -5 along the
		// direction of motion times mass, which brings the speed back to exactly 15 without
		// changing direction.
		if (currentSpeed > usedParameters.terminalVelocity)
		{
			Vector3 direction = rigidbody.velocity / currentSpeed;
			Vector3 limitedVelocity = direction * usedParameters.terminalVelocity;
			
			Vector3 delta = limitedVelocity - rigidbody.velocity;
			rigidbody.AddForce(delta * rigidbody.mass, ForceMode.Impulse);
		}
		// Unity's global angular velocity limit still caps any larger per-ball value.
		rigidbody.maxAngularVelocity = Mathf.Min(usedParameters.maximumAngularVelocity, Physics.maxAngularVelocity);
	}

	public void OnDisable()
	{
		affectors.Clear();
	}

	public void OnCollisionEnter(Collision collision)
	{
		Collider o = collision.collider;
		// Only the first contact point and its normal are used to place the impact effect.
		Vector3 point = collision.contacts[0].point;
		Vector3 normal = collision.contacts[0].normal;
		
		ImpactEffect.Instance.Impact(o.tag, collision.impactForceSum.magnitude, point, normal);
		AvailableBonuses.Instance.NotifyInteraction(o.gameObject);
		voices.Speak(o.tag);
	}

	public void OnTriggerEnter(Collider collider)
	{
		PortalEntrance portal = collider.GetComponent<PortalEntrance>();
		// Closed portals are ignored; any other trigger, including one without a portal, counts as
		// an interaction and gets a voice line.
		if (portal == null || portal.IsOpen)
		{
			AvailableBonuses.Instance.NotifyInteraction(collider.gameObject);
			voices.Speak(collider.tag);
		}
	}

	public void OnColourChange()
	{
		GameObject effect = Instantiate(onColourChangeEffect, transform.position, transform.rotation) as GameObject;
		effect.transform.parent = transform;

		ParticleSystem[] systems = effect.GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem s in systems)
		{
			s.startColor = ColourSequence.Instance.CurrentColour;
		}
	}

	public void OnRainbowCollected()
	{
        // Only a trail whose tint is set is replaced, destroying it and spawning the super trail
        // coloured white in its place.
        if(this.Trail.tint){
            Destroy(trail.gameObject);

            GameObject trailObject = Instantiate(particleSuperTrailPrefab, transform.position, transform.rotation) as GameObject;
            trailObject.transform.parent = transform;
            trail = trailObject.GetComponent<Trail>();
            trail.CurrentColour = ColourSequence.Colours.White;
        }
	}
	
	public void Stop()
	{
		enabled = false;
	}
	#endregion
}
