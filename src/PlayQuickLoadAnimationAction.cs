/*
 * Nearly freezes game time and plays the loading screen's quick-load clip at normal real-time
 * speed.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Menues/Actions/Play Quick Load Animation")]
public class PlayQuickLoadAnimationAction : CALTATRO.BaseAction
{
	AnimationState quickLoad;
	public override void PerformAction ()
	{
		Time.timeScale = 0.001f;
		GameObject loadingScreen = GameObject.Find( "loading_screen" );
		loadingScreen.animation.Play( "level_quick_loading" );
		quickLoad = loadingScreen.animation[ "level_quick_loading" ];
		// The speed offsets the time scale: 1 / 0.001 = 1000, so the clip advances about as fast
		// as it would at scale 1.
		quickLoad.speed = 1.0f / Time.timeScale;
	}
}
