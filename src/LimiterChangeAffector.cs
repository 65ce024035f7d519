/*
 * Blends the ball's speed and spin limits toward this affector's values by influence: 0 keeps the
 * current limits, 1 replaces them, 0.5 lands halfway, and Lerp clamps values outside 0 to 1.
 */
using UnityEngine;
using System;

[Serializable]
public class LimiterChangeAffector : BaseBallAffector
{
	public float influence;
	public float terminalVelocity;
	public float maxAngularVelocity;

	public override void Affect(ref AuroraBall.Parameters parameters)
	{
		parameters.terminalVelocity = Mathf.Lerp(parameters.terminalVelocity, terminalVelocity, influence);
		parameters.maximumAngularVelocity = Mathf.Lerp(parameters.maximumAngularVelocity, maxAngularVelocity, influence);
	}
}
