/*
 * Invoker that checks a bool read from PlayerPrefs once, in Awake or Start depending on when, and
 * fires its invocation only when the value equals shouldBeTrue.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Actions/Invokers/If Player Prefs Bool")]
public class NMIfPlayerPrefsBoolInvoker : CALTATRO.BaseInvoker {
	public enum Type {
		Awake,
		Start,
	}

	public Type when;

	public CALTATRO.BoolFromPlayerPrefs source;

	public bool shouldBeTrue = true;

	// Use this for initialization
	public void Awake() {
		if (when == Type.Awake) {
			Test();
		}
	}

	public void Start() {
		if (when == Type.Start) {
			Test();
		}
	}

	void Test() {
		bool val = source.Value;
		if (val == shouldBeTrue) {
			DoInvoke();
		}
	}
}
