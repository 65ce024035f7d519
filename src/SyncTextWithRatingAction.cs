using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Sync Text with Rating")]
public class SyncTextWithRatingAction : CALTATRO.BaseAction
{
	/// <summary>
	/// The achieved stars prefab.
	/// </summary>
	public GameObject[] achievedStars;
	
	/// <summary>
	/// The unachieved stars prefab.
	/// </summary>
	public GameObject[] unachievedStars;
	
	/// <summary>
	/// The achieved rainbow.
	/// </summary>
	public GameObject achievedRainbow;
	
	/// <summary>
	/// The unachieved rainbow.
	/// </summary>
	public GameObject unachievedRainbow;
	
	/// <summary>
	/// The score.
	/// </summary>
	public MultiColouredNumbers score;
	
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction ()
	{
		// The display shows the raw score, without the time bonus that SubmitScoreAction stores.
		int targetScore = ScoreCenter.Instance.Score;
		// Stars are capped at 3, so achievedStars needs at least three entries.
		int stars = Mathf.Min(ColourSequence.Instance.CompletedSequences, 3);
		bool bonus = AvailableBonuses.Instance.BonusAchieved;
		
		for (int i = 0; i < stars; i++)
		{
			achievedStars[i].SetActiveRecursively(true);
		}
		
		// Every unachieved star, and the unachieved rainbow, is always shown, whatever the rating.
		for (int i = 0; i < unachievedStars.Length; i++)
		{
			unachievedStars[i].SetActiveRecursively(true);
		}
		
		if (bonus)
		{
			achievedRainbow.SetActiveRecursively(true);
		}
		
		unachievedRainbow.SetActiveRecursively(true);
		
		score.defaultValue = targetScore;
		score.Number = targetScore;
		score.gameObject.SetActiveRecursively(true);
	}
}
