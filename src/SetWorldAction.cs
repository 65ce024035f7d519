/*
 * Stores this GameObject's name as the current world name in CurrentLevel.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Menues/Actions/Set World")]
public class SetWorldAction : CALTATRO.BaseAction
{
	public override void PerformAction ()
	{
		CurrentLevel.Instance.World = name;
	}
}
