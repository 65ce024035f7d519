/*
 * A menu action component that exposes an inspector array of link GameObjects.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Menues/Actions/Enable Links")]
public class EnableLinksAction : CALTATRO.BaseAction
{
	public GameObject[] links;
	
	public override void PerformAction ()
	{
	}
}
