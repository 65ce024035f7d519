/*
 * Lays out a list of link transforms evenly along x, centred on zero and separation units apart,
 * keeping each link's y and z.
 */
using System.Collections.Generic;

using UnityEngine;

[AddComponentMenu("Aurora/Menues/Actions/Link Filter")]
public class LinkFilterAction : CALTATRO.BaseAction
{
	public GameObject facebook;
	public GameObject twitter;
	public GameObject achievement;
	public GameObject leaderboards;
	public float separation = 4.0f;
	
	public override void PerformAction ()
	{
		List<Transform> links = new List<Transform>();
		
		if( links.Count > 0 )
		{
			float minX = ( separation * (links.Count - 1) ) * -0.5f;
			float maxX = ( separation * (links.Count - 1) ) * 0.5f;
			
			for( int i = 0; i < links.Count; i++ )
			{
				// d runs from 0 to 1 across the list: with three links and separation 4, minX is
				// -4, maxX is 4, and x takes the values -4, 0 and 4.
				float d = (float)i / (float)( links.Count - 1 );
				Vector3 position = links[ i ].localPosition;
				position.x = Mathf.Lerp( minX, maxX, d );
				Debug.Log( links[ i ].name + " : lerp( " + minX + ", " + maxX + ", " + d + " ) = " + position.x );
				links[ i ].localPosition = position;
			}
		}
	}
}
