/*
 * Manual invoker that fires at most maximumUses times; later Invoke calls are ignored.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Actions/Invokers/Limited Manual")]
public class NMLimitedManualInvoker : NMManualInvoker {

	int uses = 0;

	public int maximumUses = int.MaxValue;

	public override void Invoke() {
		if (uses < maximumUses) {
			uses++;
			DoInvoke();
		}
	}
}
