/*
 * Shows one visual per peg for the current colour level, choosing the object for that level and
 * colour and hiding the previous one only when the choice changes. A peg reads as white until Next
 * activates it, after which it shows ColourSequence's current colour; Deactivate returns it to
 * white. It also runs in edit mode, where no sequence may exist, so level 0 and white are used
 * then.
 */
using UnityEngine;
using System;

[AddComponentMenu("Aurora/Game/Auroras/Sync Colour Index")]
[ExecuteInEditMode]
public class SyncColourIndex : MonoBehaviour
{
	#region Classes.
	[Serializable]
	public class LevelVisualisation
	{
		public GameObject[] colour;
	}
	#endregion
	
	#region Members.
	public LevelVisualisation[] levelVisualisations;
	public GameObject allChangedPrefab;
	
	private int level;
	private int index;
	private bool activated;
	private GameObject current;

	public float timeoutOnLastRound = 1;
	private float lastHitTimer = float.MaxValue;
	#endregion
	
	#region Properties.
	public int Level
	{
		get
		{
			return level;
		}
	}
	
	public int Index
	{
		get
		{
			return index;
		}
	}
	
	public bool Activated
	{
		get
		{
			return activated;
		}
	}
	
	public bool CanUpgrade
	{
		get
		{
			return !Activated;
		}
	}

	public ColourSequence.Colours Colour
	{
		get
		{
			if (ColourSequence.Instance == null || !Activated)
			{
				return ColourSequence.Colours.White;
			}
			return ColourSequence.Instance.Current;
		}
	}
	#endregion
	
	#region Methods.
	public void Start()
	{
		foreach (LevelVisualisation l in levelVisualisations)
		{
			foreach (GameObject o in l.colour)
			{
				o.SetActiveRecursively(false);
			}
		}
	}
	
	public void Update()
	{
		ColourSequence.Colours colour = Colour;
		int currentLevel = ColourSequence.Instance != null ? ColourSequence.Instance.CurrentLevel : 0;
		GameObject newCurrent = levelVisualisations[currentLevel].colour[(int)colour].gameObject;
		if (newCurrent != current)
		{
			if (current != null)
			{
				current.SetActiveRecursively(false);
			}
			current = newCurrent;
			current.SetActiveRecursively(true);
		}
	}

	public void Next()
	{
		if (!CanUpgrade)
		{
			return;
		}
		activated = true;
		
		// Follows ColourSequence's stepping on the peg's own level and index: advance within the
		// level, else move to the start of the next level, else stay at the end.
		if (ColourSequence.Instance.DoesSequenceContinue(level, index))
		{
			index++;
		}
		else if (ColourSequence.Instance.DoLevelsContinue(level))
		{
			level++;
			index = 0;
		}
		else
		{
			lastHitTimer = 0.0f;
		}
	}
	
	public void Deactivate()
	{
		activated = false;
	}
	#endregion
}
