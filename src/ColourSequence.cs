/*
 * Tracks the player's position in a multi-level colour sequence and exposes it as a scene-wide
 * singleton while enabled. Each level is an ordered array of colours; the OnHit properties compute
 * where the next hit will land, stepping through a level's sequence, then to index 0 of the next
 * level, and staying on the last colour once everything is done. MoveNext commits that step,
 * records the colour just left, and notifies the pocket, bonuses and listeners.
 */
using UnityEngine;
using System;

[AddComponentMenu("Aurora/Game/Auroras/Colour Sequence")]
public class ColourSequence : MonoBehaviour
{
	#region Enums.
	public enum Colours
	{
		White,
		Green,
		Blue,
		Purple,
		Orange,
		Red,
		NumberOf
	}
	#endregion
	
	#region Classes.
	[Serializable]
	public class SequenceLevel
	{
		public Colours[] sequence;
	}
	#endregion
	
	#region Members.
	private static ColourSequence instance = null;
	
	public SequenceLevel[] sequenceLevels;
	private int currentLevel = 0;
	private int current = 0;
	private int lastLevel;
	private int completedSequences;
	public NMManualInvoker onColourCompleted;
	
	/// <summary>
	/// Indexed by the Colours enum value, so its order must match the enum: six entries for the six
	/// colours before NumberOf.
	/// </summary>
	public Color[] colourValues = {
		new Color(1.0f, 1.0f, 1.0f, 1.0f),
		new Color(0.0f, 0.5f, 0.0f, 1.0f),
		new Color(0.0f, 0.0f, 0.5f, 1.0f),
		new Color(0.5f, 0.0f, 0.5f, 1.0f),
		new Color(0.5f, 0.25f, 0.0f, 1.0f),
		new Color(0.5f, 0.0f, 0.0f, 1.0f)
	};
	/// <summary>
	/// NumberOf marks that nothing has been achieved yet, so LastColourAchieved is only usable
	/// after the first MoveNext.
	/// </summary>
	private Colours lastAchieved = Colours.NumberOf;

	#endregion
	
	#region Properties.
	public static ColourSequence Instance
	{
		get
		{
			return instance;
		}
	}
	
	public int CompletedSequences
	{
		get
		{
			return completedSequences;
		}
	}
	
	public int CurrentLevel
	{
		get
		{
			return currentLevel;
		}
	}
	
	public int CurrentIndex
	{
		get
		{
			return current;
		}
	}

	public Colours Current
	{
		get
		{
			return sequenceLevels[CurrentLevel].sequence[CurrentIndex];
		}
	}

	public Color CurrentColour
	{
		get
		{
			return colourValues[(int)Current];
		}
	}

	public int NextLevel
	{
		get
		{
			return currentLevel + 1;
		}
	}

	public int NextIndex
	{
		get
		{
			return current + 1;
		}
	}

	public Colours Next
	{
		get
		{
			return sequenceLevels[NextLevel].sequence[current];
		}
	}
	
	public Color NextColour
	{
		get
		{
			return colourValues[(int)Next];
		}
	}
	
	public int LevelOnHit
	{
		get
		{
			if (!HasNext && HasNextLevel)
			{
				return NextLevel;
			}
			return CurrentLevel;
		}
	}

	/// <summary>
	/// For example, with levels of lengths 3 and 2: at level 0 index 2 the hit goes to level 1
	/// index 0, and at level 1 index 1 there is no further step, so the position stays where it is.
	/// </summary>
	public int IndexOnHit
	{
		get
		{
			if (!HasNext)
			{
				if (HasNextLevel)
				{
					return 0;
				}
				return CurrentIndex;
			}
			return NextIndex;
		}
	}

	public Colours ColourOnHit
	{
		get
		{
			return sequenceLevels[LevelOnHit].sequence[IndexOnHit];
		}
	}
	
	public bool Continues
	{
		get
		{
			return HasNext || HasNextLevel;
		}
	}

	public bool HasNextLevel
	{
		get
		{
			return DoLevelsContinue(CurrentLevel);
		}
	}

	public bool HasNext
	{
		get
		{
			return DoesSequenceContinue(CurrentLevel, CurrentIndex);
		}
	}
	
	public Colours LastAchieved
	{
		get
		{
			return lastAchieved;
		}
	}
	
	public int LastLevel
	{
		get
		{
			return lastLevel;
		}
	}
	
	public Color LastColourAchieved
	{
		get
		{
			return colourValues[(int)LastAchieved];
		}
	}
	#endregion
	
	#region Methods.
	
	public bool DoLevelsContinue(int level)
	{
		// True when another level exists after the given one; with three levels, level 1 gives
		// true and level 2 gives false.
		return sequenceLevels.Length > level + 1;
	}

	public bool DoesSequenceContinue(int level, int index)
	{
		return sequenceLevels[level].sequence.Length > index + 1;
	}

	public void MoveNext()
	{
		// The pocket is told to stop the level before the position changes, because Continues
		// reflects the state prior to this step.
		Pocket pocket = StickyController.Instance.pocket;

		if (pocket != null)
		{
			if (!Continues)
			{
				pocket.StopLevel();
			}
			if (pocket.Current != null)
			{
				pocket.Current.OnColourChange();
			}
		}
		
		// next index
		lastLevel = currentLevel;
		lastAchieved = Current;
		int index = IndexOnHit;
		int level = LevelOnHit;
		
		current = index;
		currentLevel = level;
		completedSequences++;
		
		AvailableBonuses.Instance.NotifyColourChanged();
		onColourCompleted.Invoke();
	}

	public void OnEnable()
	{
		instance = this;
	}
	
	public void OnDisable()
	{
		instance = null;
	}
	#endregion
}
