/*
 * Base for bonuses that reward a shot once per threshold tier. Subclasses reset with StartNewShot
 * and call PotentialShotMade whenever their Value may have risen. Points are granted only when a
 * tier higher than any already reached in the current shot is met.
 */
using UnityEngine;

namespace Aurora
{
    public abstract class BaseSuperShot : BaseBonus
    {
        /// <summary>
        /// Index of the highest magnetudes entry already rewarded in this shot; -1 means none.
        /// </summary>
        int highestAchieved = -1;

        protected void StartNewShot()
        {
            highestAchieved = -1;
        }

        protected void PotentialShotMade()
        {
            // Find the highest threshold that the current value meets, if higher then what we have previously achieved give the bonus

            int newHighest = -1;
            // The scan stops at the first threshold Value fails to reach, so thresholds must
            // progress in the direction given by order. Example: ascending thresholds 2, 4, 8 with
            // Value 5.1 give newHighest 1.
            for (int i = 0; i < magnetudes.Length; i++)
            {
                if (order == SortOrder.Ascending ? Value < magnetudes[i].threshold : Value > magnetudes[i].threshold)
                    break;
                else
                    newHighest = i;
            }

            if (newHighest > highestAchieved)
            {
                Debug.Log("SUPER SHOT MADE: " + magnetudes[newHighest].name);
                // Passing multiply false keeps the speed multiplier from scaling super shot
                // points.
                ScoreCenter.Instance.AddPoints(magnetudes[newHighest].points, false);
                Sparkle.Instance.PushFeedback(id);
                ValueIncreased();
                // Recording the tier stops the same tier from paying twice within one shot.
                highestAchieved = newHighest;
            }
        }
    }
}
