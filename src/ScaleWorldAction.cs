/*
 * Fits the play area to the scene's LevelBounds. It moves the four wall colliders to the bounds'
 * edges, centred along them, and stretches the walls and the beam input box to span the bounds. It
 * limits the beam's available x range to just inside the side walls and places the party anchor at
 * the bottom-left corner. Every object keeps its own z.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Action/Scale World")]
public class ScaleWorldAction : CALTATRO.BaseAction
{
	public BoxCollider beamInput;
	public BoxCollider top;
	public BoxCollider bottom;
	public BoxCollider left;
	public BoxCollider right;
	public AuroraBeamTracker beam;
	public GameObject partyAnchor;
	
	public override void PerformAction ()
	{
		LevelBounds bounds = FindObjectOfType(typeof(LevelBounds)) as LevelBounds;
		
		top.transform.position = new Vector3(bounds.Center.x, bounds.MaxY, top.transform.position.z);
		bottom.transform.position = new Vector3(bounds.Center.x, bounds.MinY, bottom.transform.position.z);
		left.transform.position = new Vector3(bounds.MinX, bounds.Center.y, left.transform.position.z);
		right.transform.position = new Vector3(bounds.MaxX, bounds.Center.y, right.transform.position.z);
		
		Vector3 beamInputSize = beamInput.size;
		beamInputSize.x = bounds.Size.x;
		beamInputSize.y = bounds.Size.y;
		beamInput.size = beamInputSize;
		beamInput.transform.position = bounds.Center;
		
		Vector3 horizontalSize = top.size;
		horizontalSize.x = bounds.Size.x;
		// Only the length axis is resized; each wall keeps its thickness and depth.
		top.size = bottom.size = horizontalSize;
		
		Vector3 verticalSize = left.size;
		verticalSize.y = bounds.Size.y;
		left.size = right.size = verticalSize;
		
		// Keeps a one-unit margin from each side wall. For example, a left wall whose bounds end
		// at x = -10 gives a region starting at -9.
		beam.availableRegion.x = left.bounds.max.x + 1;
		beam.availableRegion.y = right.bounds.min.x - 1;
		
		partyAnchor.transform.position = new Vector3(bounds.MinX, bounds.MinY, partyAnchor.transform.position.z);
	}
}
