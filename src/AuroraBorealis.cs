/*
 * Keeps a pool of aurora objects, shuffled once in Awake. ShowNext tints the next aurora with the
 * last achieved colour, activates its root, queues it and records it with ScoreCenter. Update
 * later finishes one queued aurora per frame: it copies the tint onto particle systems named
 * beam_01, plays every system and activates the whole hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Aurora/Game/Auroras/Aurora Borealis")]
public class AuroraBorealis : MonoBehaviour
{
	public GameObject[] auroras;
	private int next = 0;
	
	private Queue<GameObject> waiting = new Queue<GameObject>();
	
	public void Awake()
	{
		// Fisher–Yates shuffle: the integer Random.Range excludes its upper bound, so i + 1 lets
		// element i stay in place.
		for (int i = auroras.Length - 1; i >= 0; i--)
		{
			int randomIndex = Random.Range(0, i + 1);
			GameObject temp = auroras[randomIndex];
			auroras[randomIndex] = auroras[i];
			auroras[i] = temp;
		}
	}
	
	public void Update()
	{
		if (waiting.Count > 0)
		{
			// Peek rather than Dequeue, so the aurora stays queued until its particle systems have
			// been set up below.
			GameObject anchoredAurora = waiting.Peek();
			ParticleSystem[] systems = anchoredAurora.GetComponentsInChildren<ParticleSystem>(true);
			
			if (systems != null)
			{
				TintedAutoReference reference = anchoredAurora.GetComponent<TintedAutoReference>();
				
				foreach (ParticleSystem system in systems)
				{
					if (system.name == "beam_01")
					{
						Color color = system.startColor;
						Color tint = reference.Tint;
						// Takes the RGB from the tint but keeps the system's own alpha.
						system.startColor = new Color(tint.r, tint.g, tint.b, color.a);
					}
					
					system.Play(true);
				}
				
				anchoredAurora.SetActiveRecursively(true);
				waiting.Dequeue();
			}
		}
	}
	
	/// <summary>
	/// Shows the next.
	/// </summary>
	/// <param name='name'>
	/// Name.
	/// </param>
	public void ShowNext(string name)
	{
		if (next < auroras.Length)
		{
			Color tint = ColourSequence.Instance.LastColourAchieved;
			GameObject anchoredAurora = auroras[next];
			
			TintedAutoReference reference = anchoredAurora.GetComponent<TintedAutoReference>();
			reference.Tint = tint;
			
			// Only the root is switched on here; Update activates the children on a later frame.
			anchoredAurora.active = true;
			
			waiting.Enqueue(anchoredAurora);
			
			// the sequence loops around to the first automatically
			next = (next + 1) % auroras.Length;
			ScoreCenter.Instance.AddAurora(ColourSequence.Instance.LastLevel, ColourSequence.Instance.LastAchieved);
		}
	}
}
