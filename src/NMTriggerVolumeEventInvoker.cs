/*
 * Invoker that fires on one chosen trigger-volume event: enter, every physics step while
 * overlapping, or exit.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Actions/Invokers/Trigger Volume Event")]
public class NMTriggerVolumeEventInvoker : CALTATRO.BaseInvoker {
	public enum EnterEvent {
		Enter,
		Stay,
		Exit
	}

	public EnterEvent enterEvent;

	public void OnTriggerEnter() {
		if (enterEvent == EnterEvent.Enter) {
			DoInvoke();
		}
	}

	/// <summary>
	/// Stay can fire many times per overlap, unlike Enter and Exit.
	/// </summary>
	public void OnTriggerStay() {
		if (enterEvent == EnterEvent.Stay) {
			DoInvoke();
		}
	}

	public void OnTriggerExit() {
		if (enterEvent == EnterEvent.Exit) {
			DoInvoke();
		}
	}
}
