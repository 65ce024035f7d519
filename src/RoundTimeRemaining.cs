/*
 * Shows the round's remaining time as two bars by sliding the _MaskTex2 texture offset between
 * materialOffsetRanges.x, for none left, and .y, for full time. The highlight bar tracks the exact
 * fraction. The main bar drops to it at once but rises only gradually. The renderers are fetched
 * lazily, one per frame, before any drawing starts.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/HUD/Round Time Remaining")]
public class RoundTimeRemaining : MonoBehaviour
{
    public GameRound round;
	
	public ResourceAutoReference mainBar;
	public ResourceAutoReference highlightBar;
	
	Renderer mainBarRenderer;
	Renderer highlightBarRenderer;
   
    public Vector2 materialOffsetRanges = new Vector2(0.5f, -0.5f);
	
	public float mainBarCatchUpRate = 1f;

	float currentInterpolation = 1f;
	
    public void Update()
    {
		if(mainBarRenderer == null)
		{
			mainBarRenderer = mainBar.GetComponentInChildren<Renderer>();
			return;
		}
		
		if(highlightBarRenderer == null)
		{
			highlightBarRenderer = highlightBar.GetComponentInChildren<Renderer>();
			return;
		}
		
		float target = round.TimeRemaining / round.Duration;
		
		// Falling values snap down. Rising values, such as after time is added, ease up at
		// mainBarCatchUpRate.
		if(currentInterpolation > target)
		{
			currentInterpolation = target;
		}
		else
		{
			currentInterpolation = Mathf.Lerp(currentInterpolation, target, mainBarCatchUpRate * Time.deltaTime);
		}

        // For example, a fraction of 0.25 with the default range gives an offset of 0.5 - 0.25 =
        // 0.25.
        var offset = Mathf.Lerp(materialOffsetRanges.x, materialOffsetRanges.y, currentInterpolation);
        var highlightOffset = Mathf.Lerp(materialOffsetRanges.x, materialOffsetRanges.y, target);
		
		mainBarRenderer.material.SetTextureOffset("_MaskTex2", Vector2.right * offset);
		highlightBarRenderer.material.SetTextureOffset("_MaskTex2", Vector2.right * highlightOffset);
    }
}
