/*
 * Picks one idle clip at random, weighted by chance, and cross-fades the chain to it, unless the
 * exit animation is playing.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Ball/Adora/Random Idle")]
public class RandomIdle : MonoBehaviour
{
	public ChainAnimation chain;
	public int[] ids;
	public float[] chance;
	
	public void PlayRandom()
	{
		if (animation.IsPlaying("exit"))
		{
			return;
		}

		float total = 0.0f;
		for (int i = 0; i < chance.Length; i++)
		{
			total += chance[i];
		}
		
		// With weights 1 and 3, an r up to 1 picks the first id and an r above 1 picks the second.
		float r = Random.Range(0.0f, total);
		
		total = 0.0f;
		for (int i = 0; i < chance.Length; i++)
		{
			total += chance[i];
			
			if (total >= r)
			{
				chain.CrossFade(ids[i]);
				break;
			}
		}
	}
}
