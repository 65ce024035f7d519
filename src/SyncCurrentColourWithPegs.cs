/*
 * Watches a group of child pegs and, once every one is activated, advances ColourSequence, bursts
 * a tinted effect on each peg, and resets the pegs for the next colour. After the final colour the
 * pegs stay activated and this component disables itself.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Auroras/Sync Current Colour With Pegs")]
public class SyncCurrentColourWithPegs : MonoBehaviour
{
	public SyncColourIndex[] pegs;
	public Color32[] sequenceCompleteTints = {
		new Color32(255, 255, 255, 255),
		new Color32( 73, 219,  34, 255),
		new Color32( 37, 147, 255, 255),
		new Color32(126,  77, 245, 255),
		new Color32(247, 142,  18, 255),
		new Color32(242,  13,  57, 255),
	};
	
	#region Methods.
	public void OnEnable()
	{
		pegs = GetComponentsInChildren<SyncColourIndex>(true);
	}
	
	public void Update()
	{
		bool allActivated = true;
		
		// are all of the pegs triggered
		foreach (SyncColourIndex index in pegs)
		{
			// An empty peg set counts as all activated.
			allActivated = allActivated && index.Activated;
		}

		// Read before MoveNext, since advancing changes whether the sequence continues.
		bool continuable = ColourSequence.Instance.Continues;
		
		if (allActivated)
		{
			ColourSequence.Instance.MoveNext();
	
			// reset icons
			foreach (SyncColourIndex index in pegs)
			{
				if (continuable)
				{
					index.Deactivate();
				}
				GameObject burst = RecyclingPlant.Instance.Instantiate(index.allChangedPrefab, index.transform.position, index.transform.rotation);
				burst.transform.parent = index.transform;
				
				ParticleSystem[] systems = burst.GetComponentsInChildren<ParticleSystem>(true);
				foreach (ParticleSystem s in systems)
				{
					// Tinted by the colour just completed, indexed by its enum value.
					s.startColor = sequenceCompleteTints[(int)ColourSequence.Instance.LastAchieved];
				}
			}
			
			if (!continuable)
			{
				enabled = false;
			}
		}
	}
	#endregion
}
