/*
 * Runs its actions each time the NMButton on this object reports a release.
 */
using UnityEngine;

[RequireComponent(typeof(NMButton))]
[AddComponentMenu("Needs More/Actions/Invokers/Button Released")]
public class NMButtonEventInvoker : CALTATRO.BaseInvoker
{
#region Data

	public NMButton button;

#endregion

#region Unity

	public override void Reset()
	{
		base.Reset();
		button = GetComponent< NMButton >();
	}

	/// <summary>
	/// The button must be assigned before this runs; subscribing here and unsubscribing in
	/// OnDisable keeps a disabled invoker silent and avoids subscribing twice.
	/// </summary>
	public void OnEnable()
	{
		button.OnButtonReleased += HandleButtonOnButtonReleased;
	}

	public void OnDisable()
	{
		button.OnButtonReleased -= HandleButtonOnButtonReleased;
	}

#endregion

#region Implementation

	private void HandleButtonOnButtonReleased(NMButton source, NMTouchTracker.Touch touch)
	{
		// Just forward call
		DoInvoke();
	}

#endregion
}
