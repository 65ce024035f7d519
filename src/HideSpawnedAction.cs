using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Hide Spawned")]
public class HideSpawnedAction : CALTATRO.BaseAction
{
	/// <summary>
	/// The spawner.
	/// </summary>
	public TimedSpawner spawner;
	
    /// <summary>
    /// When the component is added or reset in the editor, it picks the first TimedSpawner in the
    /// scene.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        spawner = FindObjectOfType(typeof(TimedSpawner)) as TimedSpawner;
    }
    
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction ()
	{
		spawner.Collect();
		spawner.Hide();
	}
}
