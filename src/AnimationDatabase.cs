/*
 * Keeps a set of AnimatedTear objects addressable by name and shows and plays one at a time,
 * switching through PlayAnimation and hiding the current one through Stop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Aurora/Game/Ball/Adora/Animation Database")]
public class AnimationDatabase : MonoBehaviour
{
	public AnimatedTear[] animations;
	
	private Dictionary<string, int> lookup = new Dictionary<string, int>();
	private int current = -1;

	public IEnumerator Start()
	{
		// Two frames pass before the entries are hidden and indexed, so PlayAnimation calls made
		// earlier find no names and are ignored.
		yield return null;
		yield return null;

		for (int i = 0; i < animations.Length; i++)
		{
			animations[i].gameObject.SetActiveRecursively(false);
			lookup.Add(animations[i].name, i);
		}
	}
	
	public void PlayAnimation(string name)
	{
		int index = -1;
		if (lookup.TryGetValue(name, out index))
		{
			// A looping entry that is already current is left running; a non-looping one is
			// stopped and restarted.
			if (current == index && animations[current].loop)
			{
				return;
			}
			Stop();
			current = index;
			animations[current].gameObject.active = true;
			animations[current].Play();
		}
	}

	public void Stop()
	{
		if (current == -1)
		{
			return;
		}
		animations[current].gameObject.SetActiveRecursively(false);
		current = -1;
	}
}
