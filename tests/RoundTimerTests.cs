/*
 * Drives a round's countdown through the start, stop, reset and collect-time actions, and drives
 * pickup spawning through a timed spawner, advancing the host in half-second frames. The first
 * test counts the three warning invokers, the three cancel invokers and the completion invoker as
 * the clock runs, pauses, refills and runs out. The second overrides the spawn tweakables and
 * counts the pickup sounds.
 */
using System;

using Xunit;

using UnityEngine;

using Colours = ColourSequence.Colours;

public class RoundTimerTests : PlayfieldTest
{
    [Fact]
    public void TheRoundTicksDownWarnsOnceAndEndsAtZero()
    {
        Level("world1_level1", 1, new[] { Colours.Green });
        Counter[] warnings = { Count(), Count(), Count() };
        Counter[] cancels = { Count(), Count(), Count() };
        Counter complete = Count();
        round.onTimerWarning = Array.ConvertAll(warnings, c => c.Invoker);
        round.onTimerWarningCancel = Array.ConvertAll(cancels, c => c.Invoker);
        round.onRoundComplete = complete.Invoker;
        StartTickingAction start = Make("start").AddComponent<StartTickingAction>();
        StopTickingAction stop = Make("stop").AddComponent<StopTickingAction>();
        ResetTimeAction reset = Make("reset").AddComponent<ResetTimeAction>();
        start.round = stop.round = reset.round = round;
        CollectTimeAction collect = Make("clock").AddComponent<CollectTimeAction>();
        Play();
        // These five seconds pass before ticking starts, so the 19.5 checked below is 30 minus
        // only the 21 later frames of 0.5 seconds.
        Host.Frames(10, 0.5f);
        start.PerformAction();
        Host.Frames(21, 0.5f);
        Assert.Equal(19.5f, round.TimeRemaining);
        // The bonus follows the seconds left: 190 for 19.5.
        Assert.Equal(190, score.TimeRemainingBonus);
        Assert.Equal(1.5f - 0.5f * 25.5f / 43f, pocket.Current.Trail.trail.startLifetime, 4);
        // By 19.5 seconds left, only the last of the three warnings has fired.
        Assert.Equal(1, warnings[2].times);
        collect.PerformAction();
        Host.Frames(9, 0.5f);
        Assert.Equal(2, warnings[2].times);

        // While the clock is stopped, the ten frames take no time. The three collects then bring
        // it back to 30 seconds, which cancels the third warning once.
        stop.PerformAction();
        Host.Frames(10, 0.5f);
        collect.PerformAction();
        collect.PerformAction();
        collect.PerformAction();
        Assert.Equal(30f, round.TimeRemaining);
        Assert.Equal(new[] { 0, 0, 1 }, Array.ConvertAll(cancels, c => c.times));

        start.PerformAction();
        Host.Frames(3, 0.5f);
        // Reset restores the full 30 seconds and also stops the ticking that was started just
        // before.
        reset.PerformAction();
        Assert.Equal(30f, round.TimeRemaining);
        Assert.False(round.Ticking);

        start.PerformAction();
        // These 51 frames take 25.5 of the 30 seconds, leaving 4.5 with the pocket's burst shown.
        Host.Frames(51, 0.5f);
        GameObject burst = pocket.Current.burst;
        Assert.NotNull(burst);
        collect.PerformAction();
        Host.Frame(0.5f);
        // Unity's overloaded equality reports a destroyed object as null, which Assert.Null on the
        // kept reference would not.
        Assert.True(burst == null);
        // Fifty more seconds run the clock out. It stops at zero rather than going negative, and
        // completion fires once.
        Host.Frames(100, 0.5f);
        Assert.Equal(new[] { 1, 2, 3 }, Array.ConvertAll(warnings, c => c.times));
        Assert.Equal(new[] { 0, 1, 1 }, Array.ConvertAll(cancels, c => c.times));
        Assert.Equal(1, complete.times);
        Assert.Equal(0f, round.TimeRemaining);
    }

    [Fact]
    public void PickupsSpawnWhileTickingUpToTheBallsLimit()
    {
        Level("world1_level1", 1, new[] { Colours.Green });
        Make("tweakables").AddComponent<Tweakables>().numbers = new[] {
            new Tweakables.FloatValue { name = "pickup_spawn_interval", value = 2f },
            new Tweakables.FloatValue { name = "max_pickups_per_ball", value = 2f } };
        GameObject pickup = Build("clock", Make("spawner").transform);
        // The spawner sits on the pickup's parent, and the pickup starts inactive because Build
        // made it so.
        pickup.transform.parent.gameObject.AddComponent<TimedSpawner>();
        pickup.AddComponent<SphereCollider>();
        PickupAudio audio = pickup.AddComponent<PickupAudio>();
        Counter[] sounds = { Count(), Count(), Count() };
        audio.created = sounds[0].Invoker;
        audio.destroyed = sounds[1].Invoker;
        audio.collected = sounds[2].Invoker;
        pickup.AddComponent<HideSpawnedAction>();
        Invoker<NMTriggerVolumeEventInvoker>(pickup);
        Play();
        Host.Frames(10, 0.5f);
        Assert.False(pickup.active);

        round.StartTicking();
        // With the interval tweaked to 2, four half-second frames of ticking are enough for the
        // pickup to show. Before ticking, it stayed hidden.
        Host.Frames(4, 0.5f);
        Assert.True(pickup.active);
        Host.Frames(5, 0.5f);
        Assert.False(pickup.active);
        Host.Frames(4, 0.5f);
        Enter(pickup);
        Host.Frames(4, 0.5f);
        Enter(pickup);
        Host.Frames(20, 0.5f);
        // The created, destroyed and collected sounds fire 3, 1 and 2 times, and the two
        // collections come from the two Enter calls.
        Assert.Equal(new[] { 3, 1, 2 }, Array.ConvertAll(sounds, c => c.times));

        // Untweaked, a pickup shows every thirty seconds, three a ball.
        new GameObject("untweaked").AddComponent<Tweakables>();
        // Cloning the spawner copies its pickup too. Child 0 of the clone is that copy, which then
        // runs beside the tweakables object that has no numbers.
        GameObject untweaked = ((GameObject)GameObject.Instantiate(pickup.transform.parent.gameObject)).transform.GetChild(0).gameObject;
        round.ResetTime();
        round.StartTicking();
        Host.Frames(50, 0.5f);
        Assert.False(untweaked.active);
        Host.Frames(2, 0.5f);
        Assert.True(untweaked.active);
    }
}
