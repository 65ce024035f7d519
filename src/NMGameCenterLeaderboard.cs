/*
 * Reports scores through Unity's Social API. Board names are translated to platform board ids
 * using a JSON mapping loaded in Start. Valid is always false, so NMLeaderboardLookup never
 * registers this board.
 */
using System.Collections.Generic;

using UnityEngine;

[AddComponentMenu("Needs More/Leaderboards/Game Center")]
public class NMGameCenterLeaderboard : CALTATRO.BaseLeaderboard
{
#region Data

	public TextAsset nameMapping;

	private Dictionary< string, string > lookup = new Dictionary< string, string >();

#endregion

#region Interface

	public override bool Valid
	{
		get { return (false); }
	}

#endregion

#region Unity

	public void Start()
	{
		Dictionary< string, object > json = CALTATRO.MiniJSON.Json.Deserialize(nameMapping.text) as Dictionary< string, object >;
		// Keys are game board names, and each value is stored in its string form as the platform
		// id.
		foreach(KeyValuePair< string, object > keyPair in json)
		{
			lookup.Add(keyPair.Key, keyPair.Value.ToString());
		}
	}

#endregion

#region Interface

	public override void Submit(string board, CALTATRO.Score score)
	{
		string mapped = string.Empty;
		// Boards that are missing from the mapping are not reported, only logged.
		if(lookup.TryGetValue(board, out mapped))
		{
			Social.ReportScore(score.score, mapped, HandleSubmitScoreCallback);
		}

		Debug.Log(board + " : " + mapped + " : " + score.score);
	}

   	public void HandleSubmitScoreCallback(bool success)
	{
		Debug.Log("SUBMIT SCORE: " + success);
	}

#endregion
}
