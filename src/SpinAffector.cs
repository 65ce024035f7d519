using UnityEngine;

public class SpinAffector : BaseBallAffector
{
	public float power;

	public override void Affect(ref AuroraBall.Parameters parameters)
	{
		// Applied through gravity, so an InvertGravityAffector added later also reverses this
		// push.
		parameters.gravity += Vector3.right * power;
	}
}
