using System.Collections;

using UnityEngine;

using Aurora;

[AddComponentMenu("Aurora/Game/Scoring/Bonus/Rainbow Bits/Sequence")]
public class RainbowBitSequence : MonoBehaviour
{
    public RainbowSplat[] splats;

    private int current;
    GameRound round;

    public void Start()
    {
        foreach (var splat in splats)
        {
            // Each splat reports collection through this sequence, and all start hidden.
            splat.Sequence = this;
            splat.gameObject.SetActiveRecursively(false);
        }

        round = FindObjectOfType(typeof(GameRound)) as GameRound;

        StartCoroutine(InitialSpawn());
    }

    public void OnCollect()
    {
        if (splats[current].onCollected != null)
            splats[current].onCollected.Invoke();
        splats[current].gameObject.SetActiveRecursively(false);

        // Splats are collected strictly in array order. After the last, the whole sequence hides
        // itself.
        current++;

        if (current < splats.Length)
            Spawn();
        else
            gameObject.SetActiveRecursively(false);
    }

    void Spawn()
    {
        splats[current].gameObject.SetActiveRecursively(true);
        if (splats[current].onEnter != null)
            splats[current].onEnter.Invoke();
    }

    IEnumerator InitialSpawn()
    {
        // The first splat appears only after one frame and once the round is ticking.
        yield return null;  // wait a frame for the pickup to initialise (ie for its associated mesh to be turned on) and so that it can be updated to the correct colour

        while (!round.Ticking)
            yield return null;

        Spawn();
    }
}
