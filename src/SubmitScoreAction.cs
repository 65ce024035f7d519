/*
 * Stores the finished level's score (score plus time bonus) and its stars (completed sequences
 * capped at 3, plus the bonus) in LevelStorage. It then compares the stored record before and
 * after to find the improvement. Each leaderboard value is rebuilt as the local top entry plus
 * that improvement and submitted. Rainbow and perfect-level boards count only first-time
 * achievements.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Aurora/Game/Actions/Submit Score")]
public class SubmitScoreAction : CALTATRO.BaseAction
{
	private int starCountDelta;		// the number of stars added by this
	private int rainbowCountDelta;	// the number of rainbows added by this
	
	public int StarIncrease { get { return starCountDelta; } }
	public int RainbowIncrease { get { return rainbowCountDelta; } }

	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction ()
	{
		// Queried before storing, so the deltas below measure what this result changed.
		LevelStorage.Stars prerecordedStars = LevelStorage.Instance.Query(CurrentLevel.Instance.Level, true);
		
		// submit this result
		LevelStorage.Instance.Store(CurrentLevel.Instance.Level,
									ScoreCenter.Instance.Score + ScoreCenter.Instance.TimeRemainingBonus);
		LevelStorage.Instance.Store(CurrentLevel.Instance.Level,
									Mathf.Min(3, ColourSequence.Instance.CompletedSequences),
									AvailableBonuses.Instance.BonusAchieved);
		
		// use the updated stars to see if this would be a better score. If so, also submit to leaderboards
		LevelStorage.Stars newStars = LevelStorage.Instance.Query(CurrentLevel.Instance.Level, true);
		int prevRating = prerecordedStars.rating;
		int newRating = newStars.rating;
		// The rating difference: going from 1 to 3 stars gives 2.
		starCountDelta = newRating - prevRating;
		
		int scoreDelta = newStars.score - prerecordedStars.score;
		
		CALTATRO.Score scoreEntry = HighsestScore(CurrentLevel.Instance.World);
		// Negative differences are clamped to zero. A local best of 1200 with a 300 improvement
		// submits 1500.
		scoreEntry.score += Mathf.Max(0, scoreDelta);
		NMLeaderboardLookup.Instance.Submit(CurrentLevel.Instance.World, scoreEntry);
		
		CALTATRO.Score worldStars = HighsestScore(CurrentLevel.Instance.World + "_stars");
		worldStars.score += Mathf.Max(0, starCountDelta);
		NMLeaderboardLookup.Instance.Submit(CurrentLevel.Instance.World + "_stars", worldStars);
		
		CALTATRO.Score totalStars = HighsestScore("total_stars");
		totalStars.score += Mathf.Max(0, starCountDelta);
		NMLeaderboardLookup.Instance.Submit("total_stars", totalStars);
		
		// Counted only on the run where the bonus first becomes recorded for this level.
		if (newStars.bonus && !prerecordedStars.bonus)
		{
			CALTATRO.Score rainbowCount = HighsestScore("total_rainbows");
			rainbowCount.score += 1;
			NMLeaderboardLookup.Instance.Submit("total_rainbows", rainbowCount);
			
			CALTATRO.Score worldCount = HighsestScore(CurrentLevel.Instance.World + "_rainbows");
			worldCount.score += 1;
			NMLeaderboardLookup.Instance.Submit(CurrentLevel.Instance.World + "_rainbows", worldCount);
			rainbowCountDelta = 1;
		}
		
		// global
		CALTATRO.Score global = HighsestScore("global");
		// Here scoreDelta is added without clamping.
		global.score += scoreDelta;
		NMLeaderboardLookup.Instance.Submit("global", global);
		
		// Counted only the first time this level's rating reaches 3.
		if (newStars.rating == 3 && prerecordedStars.rating != 3)
		{
			CALTATRO.Score perfect = HighsestScore("total_perfect_levels");
			perfect.score += 1;
			NMLeaderboardLookup.Instance.Submit("total_perfect_levels", perfect);
		}
	}
	
	CALTATRO.Score HighsestScore(string board)
	{
		NMLocalLeaderboard leaderboard = (NMLeaderboardLookup.Instance["local"] as NMLocalLeaderboard);
		List<CALTATRO.Score> scores = leaderboard.InstantQuery(board, 1);
		
		// Returns a new Score holding only the local top value for the board, or 0 when the board
		// has no entries.
		return new CALTATRO.Score { score = scores.Count > 0 ? scores[0].score : 0 };
	}
}
