/*
 * Links the score, multiplier and multiplier-X displays to the ResourcePackage on the plant's
 * "hud_v2" object and enables them. Each frame it then applies a white tint carrying alpha, so all
 * three fade together.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Scoring/Score and Multiplier")]
public class ScoreAndMultiplier : MonoBehaviour 
{
	public RecyclingPlant plant;
	
	public MultiColouredNumbers score;
	public MultiColouredNumbers multiplier;
	public TintedAutoReference multiplierX;
	
	public float alpha;
	
	public void Start()
	{
		GameObject hud = plant["hud_v2"];
		
		ResourcePackage p = hud.GetComponent<ResourcePackage>();
		
		score.package = p;
		score.enabled = true;
		
		multiplier.package = p;
		multiplier.enabled = true;
		
		multiplierX.package = p;
		multiplierX.enabled = true;
		
		// Applies the tint once immediately, so the displays do not show a frame at full alpha.
		Update();
	}
	
	public void Update()
	{
		Color tint = Color.white;
		
		tint.a = alpha;
		
		score.Tint = tint;
		multiplier.Tint = tint;
		
		multiplierX.Tint = tint;
	}
	
}
