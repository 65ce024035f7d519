/*
 * Drives a world and level select menu. The menu slides sideways between world entries and turns
 * the current world's pivot 180 degrees to flip between its world face and its level list. Swipes
 * arrive through SwipeDetection.OnSwipe, or through SelectWorld and DeselectWorld, and start the
 * MoveToWorld or RotateTo coroutines, which disable the swipe and raycast objects while they run.
 * Update reads this shared state every frame to interpolate position, tilt and particle tints and
 * to toggle arrows and option groups. Start launches CompleteData, which fills each world's stars,
 * locks and unlock state one world per frame.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using CALTATRO;

[AddComponentMenu("Aurora/Menues/World Select")]
public class WorldSelection : MonoBehaviour
{
    public SwipeDetection swipe;
    public GameObject raycastObject;

    public Transform[] pivots;

    public ParticleSystem[] systemsToTint;

    public GameObject[] worldSelectOptions;
    public GameObject[] levelSelectOptions;

    public GameObject leftArrow;
    public GameObject rightArrow;

    public float positionInterpolationrate = 2.0f;
    public float rotationInterpolationRate = 2.0f;
    public float menuSwitchTime = 1.0f;
    public float menuRotateTime = 0.25f;

    public List<WorldSelectionData> worlds = new List<WorldSelectionData>();

    public float tintInterpolationRate = 0.5f;

    private bool selectingWorld = true;
    private int currentWorld = 0;

    /// <summary>
    /// True while raycastObject is inactive; the coroutines switch it off for the length of an
    /// animation, so swipes are ignored until they switch it back on.
    /// </summary>
    bool Transitioning
    {
        get
        {
            return !raycastObject.active;
        }
    }

    /// <summary>
    /// basePosition is the resting local position for the current world, and offset is a drag or
    /// animation displacement added to it; Update recomputes targetPosition from the two each
    /// frame.
    /// </summary>
    private Vector3 basePosition = Vector3.zero;
    private Vector3 offset = Vector3.zero;
    private Vector3 targetPosition = Vector3.zero;

    /// <summary>
    /// spin is the settled pivot angle (0 for the world face, 180 for the levels) and spinOffset is
    /// the extra tilt shown during a vertical drag, which decays back to zero.
    /// </summary>
    private float spin = 0.0f;
    private float spinOffset = 0.0f;

    /// <summary>
    /// completedData is the next world CompleteData will fill, worldsCompleted counts filled worlds
    /// and firstLoadedWorld is where filling began. A world can flip only if (currentWorld -
    /// firstLoadedWorld + Count) % Count &lt; worldsCompleted. Example: with 4 worlds, a start at 2
    /// and two worlds filled, world 3 gives 1 &lt; 2 and qualifies, but world 0 gives 2 and does
    /// not.
    /// </summary>
    private int completedData;
    private int worldsCompleted;
    private int firstLoadedWorld;

    /// <summary>
    /// Set when a swipe is acted on and cleared at the end of Update, so only one swipe takes
    /// effect between two Updates.
    /// </summary>
    private bool deactivateUntilNextFrame = false;

    /// <summary>
    /// RotateTo sets this to float.MaxValue while turning, so it cannot run out mid-animation, and
    /// then to 1 second; when it drops below zero Update moves the trail pieces back to Ignore
    /// Raycast.
    /// </summary>
    private float hideTrailTimer = 0.0f;

    public void Start()
    {
        // The count comes from CurrentLevel but indexes the worlds list, so worlds needs at least
        // that many entries; the copied names are what CurrentLevel.World is matched against
        // later.
        for (int i = 0; i < CurrentLevel.Instance.worlds.Length; ++i)
        {
            worlds[i].name = CurrentLevel.Instance.worlds[i].name;
            for (int j = 0; j < worlds[i].trailPeices.Length; ++j)
            {
                worlds[i].trailPeices[j].layer = LayerMask.NameToLayer("Ignore Raycast");
            }
        }
        StartCoroutine(CompleteData());
    }

    public void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means a disabled menu does not react to
        // swipes.
        swipe.OnSwipe += HandleSwipeOnSwipe;
    }

    public void Update()
    {
        if (swipe.gameObject.active)
        {
            if (swipe.CurrentDirection == SwipeDetection.Direction.Horizontal && selectingWorld)
            {
                // A positive drag heads to the lower index, matching HandleSwipeOnSwipe. Example:
                // at world 0, a drag with Current > 0 targets -1, which is out of range, so the
                // menu follows the finger at only 75% of the drag.
                int change = swipe.Current > 0.0f ? -1 : 1;
                int target = currentWorld + change;
                bool inRange = target >= 0 && target < worlds.Count;
                offset = Vector3.right * swipe.CurrentWorld * (inRange ? 1.0f : 0.75f);
            }
            else
            {
                offset = Vector3.zero;
            }
        }

        targetPosition = basePosition + offset;
        // While a coroutine has input disabled, the position snaps to the target so the animated
        // offset alone controls movement; otherwise it eases toward the target at ten times
        // positionInterpolationrate.
        if (!swipe.gameObject.active)
        {
            //Snap transform position to target
            transform.localPosition = targetPosition;
        }
        else
        {
            //Interpolate transform position to target
            transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, Time.deltaTime * positionInterpolationrate * 10.0f);
        }

        //Interpolate particle tints
        for (int i = 0; i < systemsToTint.Length;++i )
        {
            // Each tinted system i reads tintColours[i] of the current world, so every world needs
            // at least systemsToTint.Length tint colours.
            systemsToTint[i].startColor = Color.Lerp(systemsToTint[i].startColor, worlds[currentWorld].tintColours[i], Time.deltaTime * tintInterpolationRate);
        }

        if (swipe.gameObject.active)
        {
            // The tilt preview is shown only for worlds that are filled and unlocked. In world
            // mode only positive drag counts and in level mode only negative drag, so the tilt
            // leans only toward the flip that is allowed, up to 180 times the drag value.
            if (swipe.CurrentDirection == SwipeDetection.Direction.Vertical && (currentWorld - firstLoadedWorld + worlds.Count) % worlds.Count < worldsCompleted && worlds[currentWorld].unlocked)
            {
                if (selectingWorld)
                {
                    spinOffset = Mathf.Lerp(spinOffset, 180.0f * Mathf.Max(0.0f, swipe.Current), Time.deltaTime * rotationInterpolationRate);
                }
                else
                {
                    spinOffset = Mathf.Lerp(spinOffset, 180.0f * Mathf.Min(0.0f, swipe.Current), Time.deltaTime * rotationInterpolationRate);
                }
            }
            else
            {
                spinOffset = Mathf.Lerp(spinOffset, 0.0f, Time.deltaTime * rotationInterpolationRate);
            }
        }

        // Only the current world's pivot is updated; the other pivots keep their last rotation.
        pivots[currentWorld].localRotation = Quaternion.Euler(spin + spinOffset, 0.0f, 0.0f);

        leftArrow.SetActiveRecursively(currentWorld > 0 && selectingWorld);
        rightArrow.SetActiveRecursively((currentWorld < worlds.Count - 1 && selectingWorld));

        // Option groups are switched only when their state differs, which avoids a recursive
        // SetActive every frame; level options use the opposite state to world options.
        for (int i = 0; i < worldSelectOptions.Length; ++i)
        {
            if (worldSelectOptions[i].active != selectingWorld)
                worldSelectOptions[i].SetActiveRecursively(selectingWorld);
        }

        for (int i = 0; i < levelSelectOptions.Length; ++i)
        {
            if (levelSelectOptions[i].active == selectingWorld)
                levelSelectOptions[i].SetActiveRecursively(!selectingWorld);
        }

        deactivateUntilNextFrame = false;

        if (hideTrailTimer > 0.0f)
        {
            hideTrailTimer -= Time.deltaTime;
            // Because the timer is now negative, the outer check fails on later frames, so the
            // layers are reset once until RotateTo sets the timer again.
            if (hideTrailTimer < 0.0f)
            {
                for (int j = 0; j < worlds.Count; ++j)
                {
                    for (int i = 0; i < worlds[j].trailPeices.Length; ++i)
                    {
                        worlds[j].trailPeices[i].layer = LayerMask.NameToLayer("Ignore Raycast");
                    }
                }
            }
        }
    }

    public void OnDisable()
    {
        swipe.OnSwipe -= HandleSwipeOnSwipe;
    }

    /// <summary>
    /// Behaves like a full upward swipe and goes through the same checks for transitions, one swipe
    /// per frame and unlock state; DeselectWorld does the same with a downward swipe.
    /// </summary>
    public void SelectWorld()
    {
        if (selectingWorld)
            HandleSwipeOnSwipe(SwipeDetection.Direction.Vertical, 1.0f);
    }

    public void DeselectWorld()
    {
        if (!selectingWorld)
            HandleSwipeOnSwipe(SwipeDetection.Direction.Vertical, -1.0f);
    }

    void HandleSwipeOnSwipe(SwipeDetection.Direction direction, float amount)
    {
        if (!Transitioning)//we are not waiting for a transition animation to conclude
        {
            if (!deactivateUntilNextFrame)//we have not selected something this frame
            {
                deactivateUntilNextFrame = true;
                if (direction == SwipeDetection.Direction.Horizontal)
                {
                    if (selectingWorld)
                    {
                        int change = amount > 0.0f ? -1 : 1;
                        int target = currentWorld + change;
                        // Horizontal swipes past the first or last world are ignored, and so are
                        // horizontal swipes in level mode.
                        if (target >= 0 && target < worlds.Count)
                        {
                            currentWorld = target;
                            StartCoroutine(MoveToWorld(false));
                        }
                    }
                }
                else
                {
                    bool up = amount > 0.0f;
                    // up must equal selectingWorld, so an upward swipe only enters the levels from
                    // world mode and a downward swipe only returns from them. The chosen world's
                    // name is stored in CurrentLevel, and CompleteData uses it on the next Start
                    // to reopen that world.
                    if (up == selectingWorld && (currentWorld - firstLoadedWorld + worlds.Count) % worlds.Count < worldsCompleted && worlds[currentWorld].unlocked)
                    //we are swiping in the right direction & the world is unlocked
                    {
                            selectingWorld = !selectingWorld;
                            CurrentLevel.Instance.World = worlds[currentWorld].name;
                            StartCoroutine(RotateTo(up ? 180.0f : 0.0f));
                    }
                }
            }
        }
    }

    IEnumerator MoveToWorld(bool instant)
    {
        // The menu's base position is the negated x of the world entry, which cancels the entry's
        // offset so the entry sits at the parent's origin.
        Vector3 nextPosition = Vector3.right * (worlds[currentWorld].transform.localPosition.x * -1.0f);
        if (!instant)
        {
            // Disabling both objects marks the menu as Transitioning and makes Update snap to the
            // offset, so this loop controls the motion; the yield lets Update see the change
            // before the slide starts.
            swipe.gameObject.active = false;
            raycastObject.active = false;
            yield return null;
            float time = menuSwitchTime;
            Vector3 initialOffset = offset;
            // The target is measured from the old basePosition, so basePosition + offset moves
            // from where the drag left off to nextPosition. After the loop, offset goes to zero
            // and basePosition takes the new value, which gives the same position.
            Vector3 targetOffset = nextPosition - basePosition;

            while (time > 0.0f)
            {
                offset = Vector3.Lerp(initialOffset, targetOffset, 1 - Math.LinearStep(0, menuSwitchTime, time));
                time -= Time.deltaTime;
                yield return null;
            }
            offset = Vector3.zero;
            basePosition = nextPosition;

            yield return null;

            raycastObject.active = true;
            swipe.gameObject.active = true;

        }
        else
        {
            // The instant path places the menu without animation and leaves input untouched;
            // CompleteData uses it when reopening a world.
            offset = Vector3.zero;
            basePosition = nextPosition;
            transform.localPosition = basePosition;
        }
    }

    IEnumerator RotateTo(float angle)
    {
        swipe.gameObject.active = false;
        raycastObject.active = false;
        for (int j = 0; j < worlds.Count; ++j)
        {
            for (int i = 0; i < worlds[j].trailPeices.Length; ++i)
            {
                // Trail pieces move to the gui layer during the turn, and Update's timer later
                // moves them back to Ignore Raycast.
                worlds[j].trailPeices[i].layer = LayerMask.NameToLayer("gui");
            }
        }
        hideTrailTimer = float.MaxValue;
        yield return null;
        float time = menuRotateTime;
        // The pivot turns 180 degrees over menuRotateTime, with the sign taken from the target
        // angle; for example, 0.25 seconds gives 720 degrees per second. Any drag tilt decays
        // linearly to zero over the same time.
        float angleDelta = (angle > 0.0f ? 180.0f : -180.0f) / time;
        float initialOffset = spinOffset;
        float offsetDeltaPerSecond = initialOffset / time;
        while (time > 0.0f)
        {
            spin += angleDelta * Time.deltaTime;
            spinOffset -= offsetDeltaPerSecond * Time.deltaTime;
            time -= Time.deltaTime;
            yield return null;
        }
        // Snapping to the exact values removes overshoot from the last frame's deltaTime.
        spin = angle;
        spinOffset = 0.0f;

        raycastObject.active = true;
        swipe.gameObject.active = true;
        hideTrailTimer = 1.0f;
    }

    IEnumerator CompleteData()
    {
		NMLocalLeaderboard leaderboard = NMLeaderboardLookup.Instance["local"] as NMLocalLeaderboard;
		List<Score> scores = leaderboard.InstantQuery("total_stars", 1);
		// The highest total_stars entry on the local leaderboard is used, or 0 if there is none.
		int totalStars = scores.Count > 0 ? scores[0].score : 0;

        // int.MaxValue marks that no world matched; if several worlds share the name, the last one
        // wins.
        int autoNavigateToWorld = int.MaxValue;
        for (int i = 0; i < worlds.Count; ++i)
        {
            WorldSelectionData world = worlds[i];
            if (CurrentLevel.Instance.World == world.name)
            {
                autoNavigateToWorld = i;
            }
        }

        if (autoNavigateToWorld != int.MaxValue)
        {
            currentWorld = autoNavigateToWorld;
            // When the current level name contains the world's name, the menu snaps to that world
            // instead of sliding to it.
            bool instant = CurrentLevel.Instance.Level.Contains(CurrentLevel.Instance.World);

            yield return StartCoroutine(MoveToWorld(instant));
        }

        yield return null;

        // Filling starts at the current world so it becomes usable first, then wraps through the
        // list one world per frame until it returns. The do-while ensures the current world is
        // filled even when there is only one world.
        completedData = firstLoadedWorld = currentWorld;
        worldsCompleted = 0;

        do
        {
            WorldSelectionData world = worlds[completedData];

            CurrentLevel.WorldInfo worldInfo = CurrentLevel.Instance.LookupWorldInfo(world.name);


            int totalStarsForWorld = 0;
            int totalRainbowsForWorld = 0;

            int currentLevel = 0;
            // Finished levels (rating above 0) show their stars. The first unfinished level stays
            // open and ends this loop, unless unlockAllLevels is set. Example: ratings 3, 2, 0, 0
            // show stars on levels 0 and 1, leave level 2 open, and pass level 3 to the locked
            // loop.
            while (currentLevel < worldInfo.levels.Count)
            {
                string levelName = worldInfo.levels[currentLevel];
                LevelSelectionData level = world.levels[currentLevel];

                level.name = levelName;
                LevelStorage.Stars stars = LevelStorage.Instance.Query(levelName, true);
                totalStarsForWorld += stars.rating;
                totalRainbowsForWorld += stars.bonus ? 1 : 0;

                level.index.SetActiveRecursively(true);
                level.lockedIndex.SetActiveRecursively(false);

                //Logic for when we have not finished a level..
                if (stars.rating == 0 && !LevelStorage.Instance.unlockAllLevels)
                {
                    // A score of 0 means the level was never attempted, so it shows no stars or
                    // rainbow; a level that was tried without a rating shows locked stars and its
                    // rainbow state.
                    if (stars.score == 0)
                    {//the level has never been attempted

                        level.rainbow.SetActiveRecursively(false);
                        level.lockedRainbow.SetActiveRecursively(false);
                        for (int i = 0; i < 3; ++i)
                        {
                            level.achievedStars[i].SetActiveRecursively(false);
                            level.lockedStars[i].SetActiveRecursively(false);
                        }
                    }
                    else
                    {
                        //we have made an attempt at the level..
                        for (int i = 0; i < 3; ++i)
                        {
                            level.achievedStars[i].SetActiveRecursively(false);
                            level.lockedStars[i].SetActiveRecursively(true);
                        }

                        //also bonus could show..
                        level.rainbow.SetActiveRecursively(stars.bonus);
                        level.lockedRainbow.SetActiveRecursively(!stars.bonus);
                    }

                    ++currentLevel;
                    break;
                }

                //Logic for that we have finished a level..
                level.rainbow.SetActiveRecursively(stars.bonus);
                level.lockedRainbow.SetActiveRecursively(!stars.bonus);
                // Stars use three slots, so rating is expected to be between 0 and 3; slots below
                // the rating show achieved stars and the rest show locked stars.
                for (int i = 0; i < stars.rating; ++i)
                {
                    level.achievedStars[i].SetActiveRecursively(true);
                    level.lockedStars[i].SetActiveRecursively(false);
                }
                for (int i = stars.rating; i < 3; ++i)
                {
                    level.achievedStars[i].SetActiveRecursively(false);
                    level.lockedStars[i].SetActiveRecursively(true);
                }

                ++currentLevel;
            }

            // The remaining levels are shown locked, with the button disabled, the locked index
            // showing and no stars, rainbow or splat.
            while (currentLevel < worldInfo.levels.Count)
            {
                string levelName = worldInfo.levels[currentLevel];
                LevelSelectionData level = world.levels[currentLevel];

                level.name = levelName;
                NMButton button = level.GetComponentInChildren<NMButton>();
                button.enabled = false;

                level.index.SetActiveRecursively(false);
                level.lockedIndex.SetActiveRecursively(true);
                level.rainbow.SetActiveRecursively(false);
                level.lockedRainbow.SetActiveRecursively(false);
                level.splat.SetActiveRecursively(false);
                for (int i = 0; i < 3; ++i)
                {
                    level.achievedStars[i].SetActiveRecursively(false);
                    level.lockedStars[i].SetActiveRecursively(false);
                }

                ++currentLevel;
            }

            // Level slots beyond the number of levels in this world are hidden completely.
            while (currentLevel < world.levels.Length)
            {

                LevelSelectionData level = world.levels[currentLevel];
                level.gameObject.SetActiveRecursively(false);

                ++currentLevel;
            }

            // A world unlocks when the leaderboard total or forceNumberOfStars reaches
            // starsToUnlock, or when unlockAllLevels is set; the trolley is hidden either way.
            if (totalStars >= worldInfo.starsToUnlock || LevelStorage.Instance.forceNumberOfStars >= worldInfo.starsToUnlock || LevelStorage.Instance.unlockAllLevels)
            {
                world.unlocked = true;
                world.icon.gameObject.SetActiveRecursively(true);
                if (world.iconLocked != null)
                    world.iconLocked.gameObject.SetActiveRecursively(false);

                world.informationParent.SetActiveRecursively(true);
                world.trolley.SetActiveRecursively(false);
            }
            else
            {
                world.unlocked = false;
                world.icon.gameObject.SetActiveRecursively(false);
                if (world.iconLocked != null)
                    world.iconLocked.gameObject.SetActiveRecursively(true);

                world.informationParent.SetActiveRecursively(false);
                world.trolley.SetActiveRecursively(false);
            }

            // Wraps to index 0 after the last world, so the do-while stops once every world has
            // been filled.
            completedData = (completedData + 1) % worlds.Count;
            ++worldsCompleted;

            yield return null;
        }
        while (completedData != currentWorld);

        // Once all worlds are filled, draw order is set for one level per frame, and then each
        // trail renderer's render queue is raised by 10. Accessing renderer.material gives each
        // renderer its own material instance.
        for (int worldIndex = 0; worldIndex < worlds.Count; ++worldIndex)
        {
            WorldSelectionData world = worlds[worldIndex];
            for (int levelIndex = 0; levelIndex < world.levels.Length; ++levelIndex)
            {
                LevelSelectionData level = world.levels[levelIndex];
                level.SetDrawOrder();
                yield return null;
            }

            foreach (GameObject trail in world.trailPeices)
            {
                Renderer[] renderers = trail.GetComponentsInChildren<Renderer>(true);
                foreach (Renderer renderer in renderers)
                {
                    renderer.material.renderQueue += 10;
                }
            }
        }

        yield break;
    }
}
