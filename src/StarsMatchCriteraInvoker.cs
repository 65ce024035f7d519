/*
 * At Start, fires its invoker when ScoreCenter's score meets the current level's threshold for
 * starsRequired stars.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Menues/Actions/Invokers/Stars Match Criterea")]
public class StarsMatchCriteraInvoker : CALTATRO.BaseInvoker
{
	public int starsRequired = 1;
	
	public void Start()
	{
		int score = ScoreCenter.Instance.Score;
		CurrentLevel.LevelInfo level = CurrentLevel.Instance.CurrentLevelInfo;
		
		// starsRequired counts from 1, so 1 to 3 selects thresholds 0 to 2; a score equal to the
		// threshold passes here, unlike Rating.
		if( score >= level.scoreThesholds[ starsRequired - 1 ] )
		{
			DoInvoke();
		}
	}
}
