/*
 * Activates target when the current level's position in its world's level list matches whether a
 * following level is wanted, then copies the next level's name and the next world's name onto two
 * other objects' names. It reads World and Level from the CurrentLevel singleton, so those must be
 * set before this action runs.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Menues/Actions/Actovate If Level Available")]
public class ActivateIfLevelAvailableAction : CALTATRO.BaseAction
{
	public GameObject target;
	public GameObject setLevelObject;
	public GameObject setWorldObject;
	public bool shouldHaveLevelAvailable = true;
	
	
	public override void PerformAction ()
	{
		string currentLevelName = CurrentLevel.Instance.Level;
		string currentWorldName = CurrentLevel.Instance.World;
		CurrentLevel.WorldInfo currentWorld = CurrentLevel.Instance.LookupWorldInfo( CurrentLevel.Instance.World );
		
		int currentLevelIndex = currentWorld.levels.FindIndex( (level) => { return level == currentLevelName; } );
		// A level not found in the list (-1) never activates target; with levels A, B, C and C
		// current, index 2 < 2 is false, so target activates only when shouldHaveLevelAvailable is
		// false.
		if( currentLevelIndex != -1 &&
		   (currentLevelIndex < currentWorld.levels.Count - 1) == shouldHaveLevelAvailable )
		{
			target.SetActiveRecursively( true );
			
			if( setLevelObject != null && currentLevelIndex + 1 < currentWorld.levels.Count )
			{
				setLevelObject.name = currentWorld.levels[ currentLevelIndex + 1 ];
			}
		}
		
		if( setWorldObject != null )
		{
			int currentWorldIndex = System.Array.FindIndex<TextAsset>( CurrentLevel.Instance.worlds, (TextAsset worldFile) => { return worldFile.name == currentWorldName; } );
			if( currentWorldIndex != -1 )
			{
				// Min clamps to the last world: with three worlds and the current at index 2, the
				// name written is world 2's own.
				setWorldObject.name = CurrentLevel.Instance.worlds[ Mathf.Min( currentWorldIndex + 1, CurrentLevel.Instance.worlds.Length - 1 ) ].name;
			}
		}
	}
}
