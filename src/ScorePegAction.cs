/*
 * Scores a peg hit. It reads the base points and multiplier before recording the peg, spawns a
 * pulse effect chosen by the multiplier and tinted by the current colour, and spawns a score popup
 * showing the points. Both objects come from RecyclingPlant and are parented to this peg's parent.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Score Peg")]
public class ScorePegAction : CALTATRO.BaseAction
{
	/// <summary>
	/// The prefabs to instantiate for this peg's pulses.
	/// </summary>
	public GameObject[] pulsePrefabs;
	
	/// <summary>
	/// The points awarded prefab.
	/// </summary>
	public GameObject scorePrefab;
	
	/// <summary>
	/// Tints are indexed by the integer value of ColourSequence.Colours, one per colour slot.
	/// </summary>
	public Color32[] tints =
		new Color32[] { new Color32(255, 255, 255, 255), new Color32(73, 219, 34, 255), 
		new Color32(37, 147, 255, 255), new Color32(126, 77, 245, 255), 
		new Color32(247, 142, 18, 255), new Color32(242, 13, 57, 255) };
		
	public override void PerformAction ()
	{
		ScoreCenter scorer = ScoreCenter.Instance;
		ColourSequence.Colours colour = ColourSequence.Instance.Current;
		// Read before AddPeg below, so the popup shows the points and multiplier that were in
		// effect before this peg.
		int basePoints = scorer.BasePegForColour(ColourSequence.Instance.CurrentLevel, colour);
		int multiplier = scorer.Multiplier;
		
		scorer.AddPeg(ColourSequence.Instance.CurrentLevel, colour);	// update peg counts after using the multiplier
		
		// The prefab is chosen by multiplier - 1: x1 uses element 0 and x3 uses element 2, so
		// pulsePrefabs needs one entry for each multiplier that can occur.
		GameObject pulseObject = RecyclingPlant.Instance.Instantiate(pulsePrefabs[multiplier - 1], transform.position, Quaternion.identity);
		pulseObject.transform.parent = transform.parent;
		
		ParticleSystem[] particleSystems = pulseObject.GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem system in particleSystems)
		{
			system.startColor = tints[(int)colour];
		}
		
		GameObject scoreObject = RecyclingPlant.Instance.Instantiate(scorePrefab, transform.position, Quaternion.identity);
		scoreObject.transform.parent = transform.parent;
		
		ScoreAndMultiplier score = scoreObject.GetComponent<ScoreAndMultiplier>();
		score.score.Number = basePoints;
		
		ScorePopup popup = scoreObject.GetComponent<ScorePopup>();
		popup.Initialise();
		
		// At x1 both the multiplier number and its x sign are hidden, leaving only the base points
		// shown.
		if (multiplier > 1)
		{
			score.multiplier.Number = multiplier;
		}
		else
		{
			score.multiplier.gameObject.SetActiveRecursively(false);
			score.multiplierX.gameObject.SetActiveRecursively(false);
		}
	}
}
