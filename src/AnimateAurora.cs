/*
 * Scrolls the _DetailTex texture offset of the first child Renderer at speed units per second. The
 * renderer is found lazily, and time only accumulates while one exists.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Auroras/Animate")]
public class AnimateAurora : MonoBehaviour
{
	/// <summary>
	/// The speed to animate.
	/// </summary>
	public Vector2 speed = Vector2.right * 2;
	
	private Renderer auroraRenderer;
	private float time;
	
	public void Update()
	{
		if (auroraRenderer == null)
		{
			auroraRenderer = GetComponentInChildren<Renderer>();
		}
		
		if (auroraRenderer != null)
		{
			time += Time.deltaTime;
			auroraRenderer.material.SetTextureOffset("_DetailTex", speed * time);
		}
	}
}
