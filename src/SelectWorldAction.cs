/*
 * Finds a WorldSelection in the loaded scenes and calls its SelectWorld; it does nothing if there
 * is none.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Menues/Actions/Select World")]
public class SelectWorldAction : CALTATRO.BaseAction
{
	public override void PerformAction ()
	{
		WorldSelection selection = FindObjectOfType(typeof(WorldSelection)) as WorldSelection;
		if( selection != null )
		{
			selection.SelectWorld();
		}
	}
}
