/*
 * Shows one random child pickup at a time on a timer while the round is ticking, fewer than three
 * colour sequences are complete and fewer than maxCollectionsPerBall pickups have been collected
 * this ball. Tweakables can override the interval and the per-ball limit on enable. The collected
 * count resets whenever the pocket spawns a new ball, through an event subscribed in OnEnable and
 * removed in OnDisable.
 */
using System;

using UnityEngine;

[AddComponentMenu("Aurora/Game/Utility/Timed Spawner")]
public class TimedSpawner : MonoBehaviour
{
    public GameObject[] items;

    GameObject currentlySpawned;
    float timer;
    Pocket pocket;
    GameRound round;

    int collected;

    /// <summary>
    /// Defaults used when Tweakables has no value for the matching key.
    /// </summary>
    float interval = 30;
    int maxCollectionsPerBall = 3;

    public void OnEnable()
    {
        float temp = 0;
        if (Tweakables.Instance.TryGetFloat("pickup_spawn_interval", out temp))
            interval = temp;
        if (Tweakables.Instance.TryGetFloat("max_pickups_per_ball", out temp))
            maxCollectionsPerBall = Convert.ToInt32(temp);

        // Rebuilt from the direct children on each enable, replacing any inspector value. Every
        // child needs a HideSpawnedAction and a PickupAudio.
        items = new GameObject[transform.GetChildCount()];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = transform.GetChild(i).gameObject;
            items[i].GetComponent<HideSpawnedAction>().spawner = this;
        }
        foreach (var ob in items)
        {
            ob.SetActiveRecursively(false);
            ob.GetComponent<PickupAudio>().enabled = true;
        }

        round = FindObjectOfType(typeof(GameRound)) as GameRound;

        pocket = round.pocket;
        pocket.OnNewBallSpanwed += HandlePocketOnNewBallSpawned;
    }

    public void Update()
    {
        if (collected < maxCollectionsPerBall && ColourSequence.Instance.CompletedSequences < 3 && round.Ticking)
        {
            timer += Time.deltaTime;
            if (currentlySpawned == null)
            {
                // A pickup spawns once idle time exceeds 85% of the interval and hides after a
                // full interval visible. With 30 seconds, one appears after 25.5 idle seconds and
                // stays up to 30. Spawn and Hide both zero the timer.
                if (timer > interval * 0.85f)
                    Spawn();
            }
            else if (timer > interval)
                Hide();
        }
        else if (ColourSequence.Instance.CompletedSequences >= 3)
            Hide();
    }

    void Spawn()
    {
        if (items.Length > 0)
        {
            // The int overload of Random.Range excludes the maximum, so every child index can be
            // chosen.
            var index = UnityEngine.Random.Range(0, items.Length);

            GameObject spawn = items[index];
            spawn.SetActiveRecursively(true);
            currentlySpawned = spawn;
            timer = 0;
        }
    }

    public void Hide()
    {
        if (currentlySpawned != null)
        {
            currentlySpawned.SetActiveRecursively(false);
            currentlySpawned = null;
            timer = 0;
        }
    }

    public void Collect()
    {
        // Counts only while something is shown; it does not hide the pickup itself.
        if (currentlySpawned != null)
            collected++;
    }

    public void OnDisable()
    {
        pocket.OnNewBallSpanwed -= HandlePocketOnNewBallSpawned;
    }

    void HandlePocketOnNewBallSpawned()
    {
        collected = 0;
    }
}
