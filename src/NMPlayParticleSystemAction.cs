/*
 * Action that plays an assigned particle system, optionally with its children.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Actions/Particles/Play")]
public class NMPlayParticleSystemAction : CALTATRO.BaseAction {
	public ParticleSystem system = null;
	public bool withChildren = true;

	public override void Reset () {
		base.Reset ();
		// Editor reset defaults the target to this GameObject's own particle system.
		system = this.particleSystem;
	}

	public override void PerformAction () {
		if (system != null) {
			system.Play(withChildren);
		}
	}
}
