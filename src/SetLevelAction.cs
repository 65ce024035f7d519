/*
 * Stores this GameObject's name as the current level name in CurrentLevel.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Menues/Actions/Set Level")]
public class SetLevelAction : CALTATRO.BaseAction
{
	public override void PerformAction ()
	{
		CurrentLevel.Instance.Level = name;
	}
}
