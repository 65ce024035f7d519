/*
 * Clears all stored data through the LevelStorage singleton's Wipe.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Menues/Actions/Wip Storage")]
public class WipeStorageAction : CALTATRO.BaseAction
{
	public override void PerformAction ()
	{
		LevelStorage.Instance.Wipe();
	}
}
