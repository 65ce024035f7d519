/*
 * On Start, sets the named animation state's time to a random point within its length, or to the
 * fixed time value.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Utility/Offset Into Animation")]
public class OffsetIntoAnimation : MonoBehaviour
{
	public string animationName = string.Empty;
	public float time = 0.0f;
	public bool random = false;

	public void Start()
	{
		AnimationState state = animation[animationName];

		if(random)
		{
			state.time = Random.value * state.length;
		}
		else
		{
			state.time = time;
		}
	}
}
