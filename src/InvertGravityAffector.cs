/*
 * Flips gravity and scales it by a power that the constructor keeps non-negative; negative
 * arguments become 0, which zeroes gravity.
 */
using UnityEngine;

public class InvertGravityAffector : BaseBallAffector
{
	public float power = 1.0f;
	
	public InvertGravityAffector(float power = 1.0f)
	{
		this.power = Mathf.Max(0.0f, power);
	}

	public override void Affect(ref AuroraBall.Parameters parameters)
	{
		parameters.gravity *= -power;
	}
}
