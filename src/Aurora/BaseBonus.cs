/*
 * Base for score bonuses that fire once for each threshold crossed. A subclass reports its measure
 * through Value and calls ValueIncreased when that measure changes. ValueIncreased walks the
 * sorted magnetudes from the first unreached one and queues the index of each newly reached
 * threshold. A consumer drains the queue by reading Next while HasHitThreshold is true, and the
 * Notify methods are empty hooks that subclasses override to track game events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Aurora
{
    public abstract class BaseBonus : MonoBehaviour
    {
        public enum SortOrder
        {
            Ascending,
            Descending
        }

        [System.Serializable]
        public class Magnetude
        {
            public float threshold;
            public int points;
            public bool forceNotify;
            public string name = string.Empty;
        }

        public AvailableBonuses.Names id = AvailableBonuses.Names.NumberOf;
        public Magnetude[] magnetudes;
        public SortOrder order;
        
        private Queue<int> achieved = new Queue<int>();

        /// <summary>
        /// Index of the first magnetude not yet reached; entries before it are never queued again.
        /// </summary>
        private int nextAchievable = 0;

        protected abstract float Value
        {
            get;
        }

        public bool HasHitThreshold
        {
            get
            {
                return achieved.Count > 0;
            }
        }

        public int Next
        {
            get
            {
                // Queue.Dequeue throws on an empty queue, so check HasHitThreshold first.
                return achieved.Dequeue();
            }
        }

        public virtual void Awake()
        {
            // ValueIncreased stops at the first unreached threshold, so this sort must run before
            // any value is reported. Ascending order puts the lowest threshold first; descending
            // puts the highest first.
            Array.Sort(magnetudes, delegate (Magnetude lhs, Magnetude rhs)
            {
                if (order == SortOrder.Ascending)
                {
                    return lhs.threshold.CompareTo(rhs.threshold);
                }
                else
                {
                    return rhs.threshold.CompareTo(lhs.threshold);
                }
            });
        }

        public virtual void NotifyNewBall()
        {
        }

        public virtual void NotifyBallComplete()
        {
        }

        public virtual void NotifyColourChanged()
        {
        }

        public virtual void NotifyInteractionStart(GameObject prop)
        {
        }

        public virtual void NotifyInteractionStop(GameObject prop)
        {
        }

        public virtual void NotifyInteraction(GameObject prop)
        {
        }

        public virtual void NotifyPegColourChange()
        {
        }

        protected void ValueIncreased()
        {
            // With ascending thresholds 1, 5, 10 and a Value of 6, indices 0 and 1 are queued and
            // the next call starts at 2. In descending order a threshold counts as reached once
            // Value falls to it or below.
            for (int i = nextAchievable; i < magnetudes.Length; i++)
            {
                if (order == SortOrder.Ascending)
                {
                    if (Value < magnetudes[i].threshold)
                    {
                        break;
                    }
                }
                else if (Value > magnetudes[i].threshold)
                {
                    break;
                }

                achieved.Enqueue(i);
                nextAchievable++;
            }
        }
    }
}
