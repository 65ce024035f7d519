/*
 * Invoker that fires once when the component first activates, in Awake or Start depending on when.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Actions/Invokers/On First Activate")]
public class NMOnFirstActivateInvoker : CALTATRO.BaseInvoker {
	public enum Type {
		Awake,
		Start
	}

	public Type when;

	// Use this for initialization
	public void Awake () {
		if (when == Type.Awake) {
			DoInvoke();
		}
	}

	public void Start () {
		if (when == Type.Start) {
			DoInvoke();
		}
	}
}
