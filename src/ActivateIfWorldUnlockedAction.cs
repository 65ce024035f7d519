/*
 * Shows the icon of a world that this round's stars just unlocked. It takes total stars from the
 * local leaderboard and subtracts the round's StarIncrease to get the total before the round, then
 * walks the worlds in array order to the first one still locked before the round.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Menues/Actions/Actovate If World Unlocked")]
public class ActivateIfWorldUnlockedAction : CALTATRO.BaseAction
{
	public GameObject[] worldIcons;
	public GameObject container;
	public SubmitScoreAction submitScores;
	
	public override void PerformAction ()
	{
		NMLocalLeaderboard leaderboard = NMLeaderboardLookup.Instance[ "local" ] as NMLocalLeaderboard;
		System.Collections.Generic.List<CALTATRO.Score> scores = leaderboard.InstantQuery( "total_stars", 1 );
		CALTATRO.Score totalStars = new CALTATRO.Score();
		totalStars.score = scores.Count > 0 ? scores[ 0 ].score : 0;
		
		int starsAfterRound = totalStars.score;
		int starsBeforeRound = starsAfterRound - submitScores.StarIncrease;
		for( int i = 0; i < CurrentLevel.Instance.worlds.Length; i++ )
		{
			TextAsset currentWorld = CurrentLevel.Instance.worlds[ i ];
			CurrentLevel.WorldInfo currentWorldInfo = CurrentLevel.WorldInfo.FromFile( currentWorld );
			
			if( starsBeforeRound < currentWorldInfo.starsToUnlock )
			{
				if( starsAfterRound >= currentWorldInfo.starsToUnlock )
				{
					worldIcons[ i ].SetActiveRecursively( true );
					container.active = true;
					Debug.Log( currentWorld.name + " HAS BEEN UNLOCKED" );
				}
				// The walk stops at the first world locked before the round whether or not it
				// unlocked now: with 8 stars before, 12 after and thresholds 0, 10, 20, only world
				// 1 is shown.
				break;
			}
		}
	}
}
