/*
 * Invoker fired on demand by calling Invoke; subclasses may override Invoke to gate it.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Actions/Invokers/Manual")]
public class NMManualInvoker : CALTATRO.BaseInvoker {

	public virtual void Invoke() {
		DoInvoke();
	}

}
