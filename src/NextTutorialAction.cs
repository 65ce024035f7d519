/*
 * Advances the scene's TutorialSequence, found with FindObjectOfType, by one step. It does nothing
 * when none exists.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Next Tutorial")]
public class NextTutorialAction : CALTATRO.BaseAction
{
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction ()
	{
		TutorialSequence sequence = FindObjectOfType(typeof(TutorialSequence)) as TutorialSequence;
		if (sequence != null)
		{
			sequence.Advance();
		}
	}
}
