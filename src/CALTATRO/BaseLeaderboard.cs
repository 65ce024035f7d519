/*
 * Contract for a score destination: Valid says whether it may be used, and Submit sends a score to
 * a named board.
 */
using UnityEngine;

namespace CALTATRO
{
	public abstract class BaseLeaderboard : MonoBehaviour
	{
#region Interface

		public abstract bool Valid
		{
			get;
		}

		public abstract void Submit(string board, Score score);

#endregion
	}
}
