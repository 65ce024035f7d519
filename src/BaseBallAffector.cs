/// <summary>
/// Base for modifiers that adjust a ball's per-frame movement parameters in place.
/// </summary>
public abstract class BaseBallAffector
{
	public abstract void Affect(ref AuroraBall.Parameters parameters);
}
