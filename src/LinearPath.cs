/*
 * Builds a closed route through control-point transforms and maps a parameter t, where 1 is one
 * lap, to a position or to the index of the next point. CalculatePath runs in Awake. It copies
 * controlPoints into path, appends the return walk when looped is off, and caches the total length
 * including the closing segment. PositionAlongPath and NextPoint wrap t into one lap and walk the
 * segments until the running distance reaches it. Because length is cached, moving a control point
 * calls for another CalculatePath.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Aurora/Game/Interactions/Movers/Linear Path")]
public class LinearPath : MonoBehaviour 
{
	public List<Transform> controlPoints = new List<Transform>();
	public List<Transform> path = new List<Transform>();
	
	public bool looped = false;
	
	public float length = 0f;
	
	public void Awake()
	{
		CalculatePath();
	}
	
	public int NextPoint(int i)
	{
		// Wraps, so the last point's next is index 0. This is what closes the route.
		return (i + 1) % path.Count;
	}
	
	public int NextPoint(float t)
	{
		// Normalise into 0-length
		
		float normalised = length * t;
		
		// Wraps the distance into one lap. For example, with length 10, t 1.25 gives 12.5, reduced
		// to 2.5, and t -0.25 gives -2.5, raised to 7.5.
		while(normalised > length)
		{
			normalised -= length;
		}
		while(normalised < 0f)
		{
			normalised += length;
		}
		
		float discovered = 0f;
		
		// Find point along the path
		for(int i = 0; i < path.Count; i++)
		{
			int next = NextPoint(i);
			
			var first = path[i].transform.position;
			var second = path[next].transform.position;
			
			discovered += Vector3.Distance(first, second);
			
			if(discovered >= normalised)
			{
				return next;
			}
		}
		
		// Reached when path is empty.
		return -1;
	}
	
	public Vector3 PositionAlongPath(float t)
	{
		// Normalise into 0-length
		
		float normalised = length * t;
		
		while(normalised > length)
		{
			normalised -= length;
		}
		while(normalised < 0f)
		{
			normalised += length;
		}
		
		float discovered = 0f;
		
		// Find point along the path
		for(int i = 0; i < path.Count; i++)
		{
			var first = path[i].transform.position;
			var second = path[NextPoint(i)].transform.position;
			
			float lastDiscovered = discovered;
			discovered += Vector3.Distance(first, second);
			
			if(discovered >= normalised)
			{
				// Fraction along the found segment. For example, with segments 4 and 6 long and a
				// distance of 7, the second segment ends at 10, giving (7 - 4) / 6 = 0.5.
				float segmented = (normalised - lastDiscovered) / (discovered - lastDiscovered);
				
				return Vector3.Lerp(first, second, segmented);
			}
		}
		
		// Reached when path is empty.
		return Vector3.zero;
	}
	
	public void CalculatePath()
	{
		length = 0f;
		
		path.Clear();
		path.AddRange(controlPoints);
		
		// Not looped, then adding the rest of the 2nd -> 2nd - 1 points on an up down pass
		if(!looped && controlPoints.Count > 2)
		{
			// Walks back through the inner points, so A B C D becomes A B C D C B. The closing
			// segment from B to A then completes a ping-pong route.
			for(int i = controlPoints.Count - 2; i > 0; i--)
			{
				path.Add(controlPoints[i]);
			}
		}
		
		// Calculate the length of the path
		if(path.Count > 0)
		{
			// Including intermediate
			for(int i = 0; i < path.Count - 1; i++)
			{
				Vector3 first = path[i].transform.position;
				Vector3 second = path[i + 1].transform.position;
				
				length += Vector3.Distance(first, second);
			}
			
			// Connecting last to first
			if(path.Count > 1)
			{
				Vector3 first = path[0].transform.position;
				Vector3 last = path[path.Count - 1].transform.position;
				
				length += Vector3.Distance(first, last);
			}
		}
	}

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
		
		for(int i = 0; i < this.controlPoints.Count - 1; i++)
		{
			var current = this.controlPoints[i].transform.position;
			var next = this.controlPoints[i + 1].transform.position;
			
			Gizmos.DrawLine(current, next);
		}
		
		// The gizmo draws only the control points, not the appended return walk.
		if(this.looped && this.controlPoints.Count > 1)
		{
			Gizmos.DrawLine(this.controlPoints[0].transform.position, this.controlPoints[this.controlPoints.Count - 1].transform.position);
		}
    }
}
