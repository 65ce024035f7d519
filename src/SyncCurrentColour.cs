/*
 * Keeps active only the array entry whose index equals the current colour's enum value, hiding all
 * the others.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Auroras/Sync Current Colour")]
public class SyncCurrentColour : MonoBehaviour
{
	public GameObject[] colours;

	#region Methods.
	public void Update()
	{
		ColourSequence.Colours currentColour = ColourSequence.Instance.Current;
		
		for (int i = 0; i < colours.Length; i++)
		{
			ColourSequence.Colours colour = (ColourSequence.Colours)i;
			
			bool newValue = colour == currentColour;
			// Skips the recursive call when the object's state already matches.
			if (newValue != colours[i].active)
			{
				colours[i].SetActiveRecursively(newValue);
			}
		}
	}
	#endregion
}
