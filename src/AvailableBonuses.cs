/*
 * Holds the level's bonus trackers and passes game events on to each of them. Awake publishes the
 * singleton, appends the current level's own bonus threshold to the matching tracker and activates
 * the hierarchy. Every Notify method forwards to each tracker in `bonuses`, and Update drains each
 * tracker's reached thresholds into a set of names. BonusAchieved reports whether the level bonus,
 * identified by bonusAchievementName, is in that set.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Aurora;

[AddComponentMenu("Aurora/Game/Scoring/Bonus/Available Bonuses")]
public class AvailableBonuses : MonoBehaviour
{
    public enum Names
    {
        ColouriserSuperShot,
        CollectorSuperShot,
        LongSuperShot,
        ChainSuperShot,
        ClearNormalMode,
        ClearSuperMode,
        ClearUltraMode,
        BlockerRocker,
        BouncyBlockerRocker,
        StickyBlockerRocker,
        WindRider,
        TeleporterMadness,        
        HoleyAware,
		RainbowBits,
        NumberOf,
    }

    /// <summary>
    /// Awake indexes this array by Names value, so the element order must follow the enum.
    /// </summary>
    public BaseBonus[] bonuses;
    public string bonusAchievementName = "bonus_tag";

    public int feedbackPriority = 5;

    /// <summary>
    /// Names of reached magnetudes; a name reached twice is stored once.
    /// </summary>
    private HashSet<string> achieved = new HashSet<string>();

    private static AvailableBonuses instance = null;

    public static AvailableBonuses Instance
    {
        get 
        {
            return instance;
        }
    }

    public bool BonusAchieved
    {
        get 
        {
            return achieved.Contains(bonusAchievementName);
        }
    }

    public void Reset()
    {
        // Unity also calls Reset in the editor when the component is added or reset, which fills
        // the list from the children.
        RefreshBonusList();
    }

    public void Awake()
    {
        instance = this;

        CurrentLevel.LevelInfo info = CurrentLevel.Instance.CurrentLevelInfo;

        // NumberOf marks a level with no bonus of its own.
        if (info.bonus != Names.NumberOf)
        {
            BaseBonus bonus = bonuses[(int)info.bonus];

            // The level bonus is appended at the end of the array. Placing it among the other
            // thresholds depends on the tracker's Awake sort running after this.
            Array.Resize<BaseBonus.Magnetude>(ref bonus.magnetudes, bonus.magnetudes.Length + 1);

            var magnetude = new BaseBonus.Magnetude();
            magnetude.name = bonusAchievementName;
            magnetude.points = info.bonusPoints;
            magnetude.threshold = info.bonusThreshold;

            if (info.bonus == Names.RainbowBits)
            {
                var sequence = UnityEngine.Object.FindObjectOfType(typeof(RainbowBitSequence)) as RainbowBitSequence;
                // For rainbow bits, the target is the number of splats in the scene's sequence
                // rather than the level's configured threshold.
                magnetude.threshold = sequence.splats.Length;
            }

            bonus.magnetudes[bonus.magnetudes.Length - 1] = magnetude;
        }
        
        gameObject.SetActiveRecursively(true);
    }

	[ContextMenu("Refresh Bonus List")]
	public void RefreshBonusList()
	{
      	// Passing true includes trackers on inactive children.
      	bonuses = GetComponentsInChildren<BaseBonus>(true);
	}

    public void NotifyNewBall()
    {
        foreach (BaseBonus bonus in bonuses)
        {
            bonus.NotifyNewBall();
        }
    }

    public void NotifyBallComplete()
    {
        foreach (BaseBonus bonus in bonuses)
        {
            bonus.NotifyBallComplete();
        }
    }

    public void NotifyColourChanged()
    {
        foreach (BaseBonus bonus in bonuses)
        {
            bonus.NotifyColourChanged();
        }
    }

    public void NotifyInteractionStart(GameObject prop)
    {
        foreach (BaseBonus bonus in bonuses)
        {
            bonus.NotifyInteractionStart(prop);
        }
    }

    public void NotifyInteractionStop(GameObject prop)
    {
        foreach (BaseBonus bonus in bonuses)
        {
            bonus.NotifyInteractionStop(prop);
        }
    }

    public void NotifyInteraction(GameObject prop)
    {
        foreach (BaseBonus bonus in bonuses)
        {
            bonus.NotifyInteraction(prop);
        }
    }

    public void NotifyPegColourChange()
    {
        foreach (BaseBonus bonus in bonuses)
        {
            bonus.NotifyPegColourChange();
        }
    }

    public void Update()
    {
        foreach (BaseBonus bonus in bonuses)
        {
            // Drains every queued index in one frame, so a tracker that crossed several thresholds
            // in a single step reports each of them.
            while (bonus.HasHitThreshold)
            {
                int index = bonus.Next;

                achieved.Add(bonus.magnetudes[index].name);

                Debug.Log("ACHIEVED: " + bonus.id + " : " + bonus.magnetudes[index].name);

                // Only the level bonus notifies the current pocket item, and only when the pocket
                // holds one.
                if (bonus.magnetudes[index].name == bonusAchievementName)
                {
                    var pocket = StickyController.Instance.pocket;

                    if (pocket != null && pocket.Current != null)
                    {
                        pocket.Current.OnRainbowCollected();
                    }
                }
            }
        }
    }

    public void OnDestroy()
    {
        instance = null;
    }
}
