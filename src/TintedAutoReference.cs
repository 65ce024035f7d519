/*
 * Resource reference that colours every renderer of its spawned asset with tint. It does this
 * after each spawn, and in Update whenever tint differs from the last applied colour.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Resources/Tinted Auto Reference")]
[ExecuteInEditMode]
public class TintedAutoReference : ResourceAutoReference
{
	public Color tint = Color.white;
	Color oldTint = Color.white;

	public Color Tint
	{
		get
		{
			return tint;
		}
		
		set
		{
			tint = value;
		}
	}

	[ContextMenu("Spawn")]
	public override void SpawnAsset ()
	{
		base.SpawnAsset();
		TintRenderers();
	}

	public void Update()
	{
		if (oldTint != tint)
			TintRenderers ();
	}

	void TintRenderers()
	{
		if(assetInstance != null)
		{
			Renderer[] renderers = assetInstance.GetComponentsInChildren<Renderer>(true);
			foreach (Renderer renderer in renderers) 
			{
				renderer.material.color = Tint;
			}
			// This is recorded only after an instance is tinted, so Update keeps retrying a
			// changed tint until an instance exists.
			oldTint = tint;
		}
	}
}
