/*
 * Queues bonus feedback messages by priority and shows them one at a time. When nothing is
 * showing, Update takes the front message, fires the invoker for the side where the pocket's
 * current object lies and parents the matching icon there. FeedbackComplete must be called to hide
 * the icons and allow the next message. Messages older than their lifeExpectency are dropped while
 * waiting. A static Instance is set in Awake and cleared on destroy.
 */
using System.Collections.Generic;

using UnityEngine;

[AddComponentMenu("Aurora/Game/Scoring/Bonus/Feedback/Sparkle")]
public class Sparkle : MonoBehaviour
{
    public class Message
    {
        public float birth;
        public int priority;
        /// <summary>
        /// Used as an index into icons; NumberOf is the default value.
        /// </summary>
        public AvailableBonuses.Names type = AvailableBonuses.Names.NumberOf;
        public float lifeExpectency = 1;
    }

    public NMManualInvoker[] sides;
    public Transform[] iconLocations;
    public GameObject[] icons;
    public Pocket pocket;

    /// <summary>
    /// Kept with the highest priority first; equal priorities stay in arrival order.
    /// </summary>
    private readonly List<Message> latestMessages = new List<Message>();
    private bool givingFeedback;

    // Statics

    static Sparkle instance = null;

    public static Sparkle Instance { get { return instance; } }

    // Unity Methods
    
    public void Awake()
    {
        instance = this;
    }

    public void Update()
    {
        if (latestMessages.Count != 0)
        {
            if (!givingFeedback)
            {
                var msg = latestMessages[0];
                latestMessages.RemoveAt(0);

                // Side 1 when the pocket's current object is to the right of this object on x.
                // Otherwise side 0, including when there is no current object.
                int dominant = pocket.Current == null ? 0 : pocket.Current.transform.position.x > transform.position.x ? 1 : 0;
                sides[dominant].Invoke();
                givingFeedback = true;

                // icons is indexed by the bonus's enum value, so it needs an entry, possibly null,
                // for every type pushed.
                if (icons[(int)msg.type] != null)
                {
                    var ob = icons[(int)msg.type];
                    ob.transform.parent = iconLocations[dominant];
                    ob.transform.localPosition = Vector3.zero;
                    ob.transform.localRotation = Quaternion.identity;
                    ob.transform.localScale = Vector3.one;
                    ob.SetActiveRecursively(true);
                }
            }
            // Expiry runs every frame while messages wait, even during feedback. A message pushed
            // at time 10 with a life of 1 is discarded after time 11 if it has not been shown.
            latestMessages.RemoveAll(m => m.birth + m.lifeExpectency < Time.time);
        }
    }
    
    // Methods

    public void PushFeedback(AvailableBonuses.Names type, int priority = 0, float lifeExpectency = 1)
    {
        var msg = new Message();
        msg.type = type;
        msg.birth = Time.time;
        msg.lifeExpectency = lifeExpectency;
        msg.priority = priority;

        // Inserts before the first lower-priority message. Priorities [2,0] with a new 1 become
        // [2,1,0], and a new 2 goes after the existing 2.
        var index = latestMessages.FindIndex(m => m.priority < priority);
        if (index != -1)
            latestMessages.Insert(index, msg);
        else
            latestMessages.Add(msg);
    }

    public void FeedbackComplete()
    {
        givingFeedback = false;
        // Returns every icon to this object and hides it, not only the one shown.
        foreach (var ob in icons)
            if (ob != null)
            {
                ob.transform.parent = transform;
                ob.SetActiveRecursively(false);
            }
    }
    
    public void OnDestroy()
    {
        instance = null;
    }
}
