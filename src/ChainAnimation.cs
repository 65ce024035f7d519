/*
 * Cross-fades this object's Animation to a listed clip by index, stopping every other clip; the
 * editor context menu plays the selected index.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Ball/Adora/Chain Animation")]
public class ChainAnimation : MonoBehaviour
{
	public AnimationClip[] clips;
	public int selected;
	public float crossfadeTime = 0.2f;

	public void CrossFade(int index)
	{
		animation.CrossFade(clips[index].name, crossfadeTime, PlayMode.StopAll);
	}
	
	[ContextMenu("Play Selected")]
	public void PlaySelected()
	{
		CrossFade(selected);
	}
}
