/*
 * Plays PlayfieldTest levels to check bonus scoring, bonus threshold trackers, the rainbow bit
 * sequence and the sparkle feedback queue. Each test builds its level and props, calls Play, then
 * hits, collides with or enters props. It then reads scores, counters or reached thresholds. One
 * test switches the bonus list off so the thresholds each tracker reached stay pending for Fired
 * to read.
 */
using System;

using Xunit;

using UnityEngine;

using Aurora;
using Colours = ColourSequence.Colours;
using Names = AvailableBonuses.Names;

public class BonusTests : PlayfieldTest
{
    [Fact]
    public void TheLevelsChainBonusEarnsTheRainbow()
    {
        Level("world1_level2", 4, new[] { Colours.Green, Colours.Blue });
        GameObject wall = Prop("wall"), post = Prop("Untagged");
        Play();
        // shots[3] carries this level's bonus: one magnetude named bonus_tag at threshold 3, worth
        // 50 points.
        BaseBonus.Magnetude bonus = shots[3].magnetudes[0];
        Assert.Equal(new object[] { "bonus_tag", 3f, 50 }, new object[] { bonus.name, bonus.threshold, bonus.points });

        // Nine hits of pegs, the wall and the post, with repeats, leave the bonus unearned.
        foreach (GameObject prop in new[] { pegs[0], pegs[1], wall, pegs[2], pegs[0], pegs[3], post, pegs[0], post })
        {
            Hit(prop);
        }
        Assert.False(bonuses.BonusAchieved);
        int before = score.Score;
        Hit(pegs[1]);
        // The final hit adds 30 * 3 of its own plus the bonus's 50 points.
        Assert.Equal(before + 30 * 3 + 50, score.Score);
        Assert.True(bonuses.BonusAchieved);
    }

    [Fact]
    public void TrackersCountWhatTheyNameAndReachEachThresholdOnce()
    {
        Level("world1_level1", 4, new[] { Colours.Green }, new[] { Colours.Blue });
        Thresholds(shots[0], 1, 2);
        Thresholds(shots[1], 2, 3);
        Thresholds(shots[2], 5, 7);
        // Thresholds given out of order as 2, 1, 6, 3 are reached as 1, 2, 3, and 6 is not. The
        // descending tracker reports only 3, though 1 was also passed.
        EnvironmentInteractionBonus up = Bonus<EnvironmentInteractionBonus>(2, 1, 6, 3);
        EnvironmentInteractionBonus down = Bonus<EnvironmentInteractionBonus>(1, 3);
        down.order = BaseBonus.SortOrder.Descending;
        up.propTag = down.propTag = "bumper";
        BaseBonus holes = Bonus<HoleCounter>(0.05f, 1), wind = Bonus<WindTimer>(1, 3), cycles = Bonus<CycleTracker>(1, 2);
        GameObject bumper = Prop("bumper"), hole = Prop("hole"), energy = Prop("energy"), gust = Prop("wind");
        gust.AddComponent<Wind>();
        Play();
        // With the bonus list off, reached thresholds stay pending until Fired reads them.
        bonuses.enabled = false;

        Collide(bumper);
        Collide(hole);
        Enter(energy);
        Enter(energy);
        Enter(gust);
        Host.Frames(90);
        Collide(gust, "OnTriggerExit");
        Host.Frames(120);
        foreach (int peg in new[] { 0, 1, 3, 2, -1, -1, -1, -1, 0, 1, 2, 3 })
        {
            Hit(peg < 0 ? bumper : pegs[peg]);
        }
        Host.Frames(90);

        Assert.Equal(new[] { 1f, 2f }, Fired(shots[0]));
        Assert.Equal(new[] { 2f }, Fired(shots[1]));
        Assert.Equal(new[] { 5f }, Fired(shots[2]));
        Assert.Equal(new[] { 1f, 2f, 3f }, Fired(up));
        Assert.Equal(new[] { 3f }, Fired(down));
        Assert.Equal(new[] { 0.05f }, Fired(holes));
        Assert.Equal(new[] { 1f }, Fired(wind));
        Assert.Equal(new[] { 1f }, Fired(cycles));
    }

    // The thresholds reached, read here in place of the (disabled) bonus list.
    static float[] Fired(BaseBonus bonus)
    {
        // Appends one threshold per pass while the bonus reports one reached, reading the
        // magnetude at Next each time. It returns an empty array if none was reached.
        float[] fired = { };
        while (bonus.HasHitThreshold)
        {
            fired = [.. fired, bonus.magnetudes[bonus.Next].threshold];
        }
        return fired;
    }

    [Fact]
    public void RainbowBitsAppearOneAtATimeOnceTheRoundTicks()
    {
        Level("world1_level1", 1, new[] { Colours.Green });
        RainbowBitSequence bits = Make("rainbow_bits").AddComponent<RainbowBitSequence>();
        Counter collected = Count();
        // Three splats, all counted through one Counter's invoker.
        bits.splats = Array.ConvertAll(new int[3], i => Prop("splat").AddComponent<RainbowSplat>());
        Array.ForEach(bits.splats, s => s.onCollected = collected.Invoker);
        bool[] Shown() => Array.ConvertAll(bits.splats, s => s.gameObject.active);
        Play();
        Host.Frames(5);
        Assert.Equal(new[] { false, false, false }, Shown());

        // Nothing shows until the round ticks. Then splats appear one at a time, each collection
        // revealing the next, and the sequence object goes inactive after the last.
        round.StartTicking();
        Host.Frame();
        Assert.Equal(new[] { true, false, false }, Shown());
        Enter(bits.splats[0].gameObject);
        Assert.Equal(new[] { false, true, false }, Shown());
        Enter(bits.splats[1].gameObject);
        Enter(bits.splats[2].gameObject);
        Assert.Equal(3, collected.times);
        Assert.False(bits.gameObject.active);
    }

    [Fact]
    public void SparkleShowsTheMostImportantFeedbackFirst()
    {
        Level("world1_level1", 1, new[] { Colours.Green });
        // Icon location 0 is the sparkle itself at x -5 and location 1 is a new object; the
        // invoker on sides[1] is counted.
        sparkle.transform.position = new Vector3(-5f, 0f, 0f);
        Counter right = Count();
        sparkle.sides[1] = right.Invoker;
        sparkle.iconLocations = new[] { sparkle.transform, Build("right").transform };
        GameObject chain = sparkle.icons[(int)Names.ChainSuperShot] = Build("chain");
        GameObject shot = sparkle.icons[(int)Names.LongSuperShot] = Build("long");
        GameObject collector = sparkle.icons[(int)Names.CollectorSuperShot] = Build("collector");
        GameObject shine = Make("shine");
        Host.AddClip(shine.AddComponent<Animation>(), "shine", 1f);
        FeedbackCompleteAction complete = shine.AddComponent<FeedbackCompleteAction>();
        Play();

        sparkle.PushFeedback(Names.LongSuperShot, 0, 10f);
        // Chain, pushed with 5, shows ahead of long, pushed with 0. Collector, pushed with 9 while
        // chain is up, does not bring long back.
        sparkle.PushFeedback(Names.ChainSuperShot, 5, 10f);
        Host.Frame();
        Assert.True(chain.active && !shot.active);
        sparkle.PushFeedback(Names.CollectorSuperShot, 9);
        Host.Frame();
        Assert.False(shot.active);

        shine.animation.Play("shine");
        // Completing the shine hides the current icon. On the next frame the collector shows, and
        // the long feedback still does not.
        complete.PerformAction();
        Assert.False(chain.active || shine.animation.isPlaying);
        Host.Frame();
        Assert.True(collector.active && !shot.active);
        Assert.Equal(2, right.times);
    }
}
