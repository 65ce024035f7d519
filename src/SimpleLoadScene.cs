/*
 * Starts a scene load through SimpleSceneLoader, either replacing or additive, and logs the target
 * scene, the frame number and this object's hierarchy path. For additive loads it passes a
 * completion callback that fires onCompletion.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Menues/Actions/Simple Load Scene")]
public class SimpleLoadScene : CALTATRO.BaseAction
{
	public string targetScene = string.Empty;
	public string targetContainer = string.Empty;
	public bool additive = false;
	public NMManualInvoker onCompletion;
	public bool showSpinner = false;
	public override void PerformAction ()
	{
		SimpleSceneLoader.LoadCompleted completionCallback = null;
		// The callback is passed only for additive loads with an invoker set; otherwise the loader
		// receives null.
		if( onCompletion != null && additive )
		{
			completionCallback = Callback;
		}
		if( additive )
		{
			SimpleSceneLoader.Instance.LoadAdditive( targetScene, targetContainer, showSpinner, completionCallback );
		}
		else
		{
			SimpleSceneLoader.Instance.Load( targetScene,  targetContainer, showSpinner, completionCallback );
		}
		
		string message = "TARGET SCENE: " + targetScene + " : " + Time.frameCount;
		GetObjectPath( transform, ref message, 0 );
		Debug.Log( message );
	}
	
	void Callback( GameObject container )
	{
		if( onCompletion != null )
		{
			onCompletion.Invoke();
		}
	}
	
	/// <summary>
	/// Recurses to the root before appending, so the root is printed first with no indent and each
	/// level down gets two more spaces. For Root/Menu/Button this gives Root, then Menu, then
	/// Button, indented 0, 2 and 4 spaces. It returns the depth plus one.
	/// </summary>
	int GetObjectPath( Transform transform, ref string message, int index )
	{
		int count = index;
		if( transform.parent != null )
		{
			count = GetObjectPath( transform.parent, ref message, index );
		}
		message = message + "\n";
		for( int i = 0; i < count; i++ )
		{
			message = message + "  ";
		}
		message = message + transform.name;
		return count + 1;
	}
}
