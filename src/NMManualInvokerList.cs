/*
 * Triggers one of an array of manual invokers chosen by index.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Needs More/Actions/Invokers/Manual List")]
public class NMManualInvokerList : MonoBehaviour {

	public NMManualInvoker[] slots = null;

	public void InvokeAtSlot(int index) {
		// Out-of-range indexes and empty slots are silently ignored.
		if (index >= 0 && index < slots.Length && slots[index] != null) {
			slots[index].Invoke();
		}
	}
}
