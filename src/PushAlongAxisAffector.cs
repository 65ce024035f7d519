/*
 * Adds a constant push of power along axis to the ball's force each frame.
 */
using UnityEngine;

public class PushAlongAxisAffector : BaseBallAffector
{
	public float power = 1.0f;
	public Vector3 axis = Vector3.right;

	public override void Affect(ref AuroraBall.Parameters parameters)
	{
		parameters.force += axis * power;
	}
}
