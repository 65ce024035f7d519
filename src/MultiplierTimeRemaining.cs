/*
 * Shows the multiplier timer as notches. alpha is 1 minus timer over timeout, clamped; with 5
 * notches, alpha 0.5 lights floor(3) = 3, all five need alpha ≥ 5/6, and the rest are hidden.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/HUD/Multipler Time Remaining")]
public class MultiplierTimeRemaining : MonoBehaviour
{
    public ScoreCenter score;
    public GameObject[] notches;

    public void Update()
    {
        float alpha = 1.0f - Mathf.Clamp01(score.MultiplierTimer / score.MultiplierTimeout);

        int howMany = Mathf.FloorToInt(alpha * (notches.Length+1));

        for (int i = 0; i < Mathf.Min(howMany, notches.Length); ++i)
            notches[i].SetActiveRecursively(true);

        for (int i = howMany; i < notches.Length; ++i)
            notches[i].SetActiveRecursively(false);
    }
}
