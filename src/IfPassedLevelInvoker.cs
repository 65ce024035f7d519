/*
 * On Start, fires the invocation if the current level's stored star rating is above zero.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Invokers/If Passed Level")]
public class IfPassedLevelInvoker : CALTATRO.BaseInvoker
{
	public void Start()
	{
		LevelStorage.Stars stars = LevelStorage.Instance.Query(CurrentLevel.Instance.Level, false);
		if (stars.rating > 0)
		{
			DoInvoke();
		}
	}
}
