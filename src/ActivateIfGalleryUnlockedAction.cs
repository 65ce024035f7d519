/*
 * Reveals the gallery icon when the rainbows gained this round cross at least one gallery unlock
 * threshold. It reads the running rainbow total from the local leaderboard and compares each
 * unlock against the span between the old total and the new one.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Menues/Actions/Activate if Gallery Unlocked")]
public class ActivateIfGalleryUnlockedAction : CALTATRO.BaseAction
{
    public GameObject galleryIcon;
    public SubmitScoreAction submitScores;

    public override void PerformAction()
    {
        // A zero increase cannot cross any threshold, so the leaderboard query is skipped.
        if (submitScores.RainbowIncrease != 0)
        {
            var local = NMLeaderboardLookup.Instance["local"] as NMLocalLeaderboard;
            var results = local.InstantQuery("total_rainbows", 1);
            var totalRainbows = results.Count > 0 ? results[0].score : 0;
            // Example: a total of 25 with an increase of 10 gives a previous total of 15. An
            // unlock at 20 lies in (15, 25] and shows the icon, while an unlock at 15 was already
            // reached and does not.
            var previousRainbows = totalRainbows - submitScores.RainbowIncrease;
            
            foreach (var unlock in GalleryRegistry.Instance.unlocks)
            {
                if (unlock.rainbows > previousRainbows &&
                    unlock.rainbows <= totalRainbows)
                {
                    galleryIcon.SetActiveRecursively(true);
                    break;
                }
            }
        }
    }
}
