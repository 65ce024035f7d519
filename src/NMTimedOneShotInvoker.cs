/*
 * Invoker that fires once, delay seconds after being enabled.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Actions/Invokers/Timed One Shot")]
public class NMTimedOneShotInvoker : CALTATRO.BaseInvoker {

	public float delay = 1f;

	float timer = 0;

	public void OnEnable() {
		timer = 0;
	}

	public void Update() {
		// After timer passes delay this guard fails, stopping further invokes until OnEnable
		// resets it.
		if (timer <= delay) {
			timer += Time.deltaTime;
			if (timer > delay) {
				DoInvoke();
			}
		}
	}
}
