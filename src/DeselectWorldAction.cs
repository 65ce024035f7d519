/*
 * Finds a WorldSelection in the loaded scenes and calls its DeselectWorld; it does nothing if
 * there is none.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Menues/Actions/Deselect World")]
public class DeselectWorldAction : CALTATRO.BaseAction
{
	public override void PerformAction ()
	{
		WorldSelection selection = FindObjectOfType(typeof(WorldSelection)) as WorldSelection;
		if( selection != null )
		{
			selection.DeselectWorld();
		}
	}
}
