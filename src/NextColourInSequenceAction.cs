/*
 * When the peg can upgrade, advances it to its next colour, fires the optional onNextColour
 * invoker and notifies AvailableBonuses of the change.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Next Colour In Sequence")]
public class NextColourInSequenceAction : CALTATRO.BaseAction
{
	/// <summary>
	/// The peg.
	/// </summary>
	public SyncColourIndex peg;
	
	public NMManualInvoker onNextColour;
	
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction ()
	{
		if (peg.CanUpgrade)
		{
			peg.Next();
			if (onNextColour != null)
			{
				onNextColour.Invoke();
			}
			AvailableBonuses.Instance.NotifyPegColourChange();
		}
	}
}
