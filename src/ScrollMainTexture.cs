using UnityEngine;

[AddComponentMenu("Aurora/Game/Utility/Scroll Main Texture")]
public class ScrollMainTexture : MonoBehaviour
{
    Renderer targetRenderer;
    float time;

	public Vector2 speed = Vector2.right * 2;

	#region Methods

	public void Update()
	{
        if (targetRenderer == null)
            targetRenderer = GetComponentInChildren<Renderer>();
        if (targetRenderer != null)
        {
            time += Time.deltaTime;
            // The offset grows linearly. Speed (2, 0) after 3 s gives (6, 0).
            targetRenderer.material.mainTextureOffset = speed * time;
        }
	}

	#endregion
}
