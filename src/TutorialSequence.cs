/*
 * Advance hides the step being shown and shows the next one. The first call shows step 0; once
 * past the last step, nothing is shown.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Tutorial/Sequence")]
public class TutorialSequence : MonoBehaviour
{
	public GameObject[] steps;

	int current = -1;

	public void Advance()
	{
		if (current >= 0 && current < steps.Length)
		{
			steps[current].SetActiveRecursively(false);
		}

		++current;

		if (current < steps.Length)
		{
			steps[current].SetActiveRecursively(true);
		}
	}
}
