/*
 * Shows the time bonus transferring into the score as ratio moves from 0 to 1. The rounded share
 * is taken from the bonus display and added to the main one, so their sum stays constant. For
 * example, a bonus of 500 at ratio 0.25 moves 125 and shows 375. Start hides the object when there
 * is no bonus.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/HUD/Sync With Bonus Time Points")]
public class SyncWithBonusTimePoints : MonoBehaviour
{
    public MultiColouredNumbers main;
    public MultiColouredNumbers bonus;

    public float ratio;

    ScoreCenter score;

    public void Start()
    {
        score = ScoreCenter.Instance;

        main.Number = score.Score;
        bonus.Number = score.TimeRemainingBonus;

        if (bonus.Number == 0)
        {
            gameObject.SetActiveRecursively(false);
        }

    }

    public void Update()
    {
        var value = Mathf.RoundToInt(score.TimeRemainingBonus * ratio);

        bonus.Number = score.TimeRemainingBonus - value;
        main.Number = score.Score + value;

    }
}
