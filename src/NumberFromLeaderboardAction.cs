/*
 * Writes the top score of the named local leaderboard into a number display, or 0 if that board
 * has no entries.
 */
using System.Collections.Generic;

using UnityEngine;

[AddComponentMenu("Aurora/Menues/Actions/Number From Leaderboard")]
public class NumberFromLeaderboardAction : CALTATRO.BaseAction
{	
	public MultiColouredNumbers number;
	public string leaderboard;
	
	public override void PerformAction ()
	{
		NMLocalLeaderboard lboard = NMLeaderboardLookup.Instance[ "local" ] as NMLocalLeaderboard;
		List<CALTATRO.Score> scores = lboard.InstantQuery( leaderboard, 1 );
		number.Number = scores.Count > 0 ? scores[ 0 ].score : 0;
	}
}
