/*
 * Each frame turns on the first N stars, where N is the completed colour sequence count capped at
 * the array length, and shows the rainbow once a bonus is achieved; nothing is ever hidden again
 * here.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/HUD/Display Stars")]
public class DisplayStars : MonoBehaviour
{
    public GameObject[] stars;
    public GameObject rainbow;
    public ScoreCenter score;

    public void Update()
    {
        for (int i = 0; i < Mathf.Min(ColourSequence.Instance.CompletedSequences, stars.Length); ++i)
        {
            if (!stars[i].active)
                stars[i].SetActiveRecursively(true);
        }

        if (!rainbow.active)
        {
            if (AvailableBonuses.Instance != null && AvailableBonuses.Instance.BonusAchieved)
                rainbow.SetActiveRecursively(true);
        }
    }
}
