/*
 * Action that calls Invoke on an assigned manual invoker, honouring any override of it.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Actions/Meta/Manually Invoke")]
public class NMManuallyInvokeAction : CALTATRO.BaseAction {
	public NMManualInvoker invoker;

	public override void PerformAction () {
		invoker.Invoke();
	}
}
