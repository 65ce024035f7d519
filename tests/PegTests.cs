/*
 * Plays a peg level end to end and provides PlayfieldTest, the base that builds the whole
 * playfield in the scene. Level creates pegs, colour sequence, scoring, round, bonuses, pooled
 * effects and a pocket with its ball prefab. It records each object through Make so that Play can
 * wake them together and take the pocket's current ball. Collide sends collision or trigger
 * messages to both the ball and a prop, Hit adds a frame for the results to land, and Used counts
 * pooled effects currently active. Calls go Level, any extra wiring, Play, then Hit or Enter.
 */
using System;
using System.Collections.Generic;

using Xunit;

using UnityEngine;

using Aurora;
using Colours = ColourSequence.Colours;
using Names = AvailableBonuses.Names;

public class PegTests : PlayfieldTest
{
    [Fact]
    public void HitPegsLightScoreAndMoveTheSequenceToItsEnd()
    {
        // One sequence level of two colours, green then blue, over two pegs.
        Level("world1_level1", 2, new[] { Colours.Green, Colours.Blue });
        DisplayStars stars = Make("stars").AddComponent<DisplayStars>();
        stars.stars = new[] { Build("star"), Build("star") };
        stars.rainbow = Build("rainbow");
        SyncCurrentColour colour = Make("colour").AddComponent<SyncCurrentColour>();
        colour.colours = new[] { Build("white"), Build("green"), Build("blue") };
        Counter upgraded = Count();
        // Points the first peg's colour-advance event at a counter so its firings can be counted.
        pegs[0].GetComponent<NextColourInSequenceAction>().onNextColour = upgraded.Invoker;
        Play();
        SyncColourIndex peg = pegs[0].GetComponent<SyncColourIndex>();

        // The first hit shows a popup of 20, equal to the first nonzero levelValues entry, with
        // the multiplier hidden.
        Hit(pegs[0]);
        ScoreAndMultiplier popup = ((Recyclable)Used("score_popup")[0]).GetComponent<ScoreAndMultiplier>();
        Assert.Equal(20, popup.score.Number);
        Assert.False(popup.multiplier.gameObject.active);
        // A second hit on the same peg adds 40 with a multiplier of 2 on its popup, uses one x1
        // and one x2 pulse, and fires the colour-advance counter once.
        Hit(pegs[0]);
        Assert.Equal(1, upgraded.times);
        Assert.Equal(20 + 40, score.Score);
        Assert.Equal(new[] { 1, 1 }, new[] { Used("pulse_x1").Length, Used("pulse_x2").Length });
        Assert.Contains(Used("score_popup"), p => ((Recyclable)p).GetComponent<ScoreAndMultiplier>().multiplier.Number == 2);

        // Hitting the second peg and waiting two frames leaves the first peg no longer activated,
        // both pegs_lit effects in use and a total of 320, written as 120 plus 200.
        Hit(pegs[1]);
        Host.Frames(2);
        Assert.False(peg.Activated);
        Assert.Equal(2, Used("pegs_lit").Length);
        Assert.Equal(120 + 200, score.Score);
        // The aurora takes green's tint and plays its beam. One star of two is lit and the colour
        // display has moved on to blue, but the level has not stopped.
        Assert.Equal(sequence.colourValues[(int)Colours.Green], aurora.GetComponent<TintedAutoReference>().Tint);
        Assert.True(aurora.active && aurora.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.True(stars.stars[0].active && !stars.stars[1].active && !stars.rainbow.active);
        Assert.True(colour.colours[2].active && !colour.colours[1].active);
        Assert.Equal(0, levelStopped.times);

        // A second pass over both pegs stops the level once, grows the total by 90 + 90 + 300 and
        // leaves the current ball with a burst.
        Hit(pegs[0]);
        Hit(pegs[1]);
        Host.Frame();
        Assert.Equal(1, levelStopped.times);
        Assert.Equal(320 + 90 + 90 + 300, score.Score);
        Assert.NotNull(pocket.Current.burst);
    }
}

// Plays a level as its scene holds it: pegs, colour sequence, scoring, round, bonuses, a pocket with its ball.
public abstract class PlayfieldTest : SceneTest
{
    /// <summary>
    /// A test action that counts its PerformAction calls; Count gives it a NMManualInvoker so
    /// components can be pointed at it.
    /// </summary>
    public class Counter : CALTATRO.BaseAction
    {
        public int times;

        /// <summary>
        /// Looked up on each read, so it is null until Count has added the invoker.
        /// </summary>
        public NMManualInvoker Invoker => GetComponent<NMManualInvoker>();

        public override void PerformAction()
        {
            times++;
        }
    }

    public ColourSequence sequence;
    public ScoreCenter score;
    public GameRound round;
    public Pocket pocket;
    public AvailableBonuses bonuses;
    public BaseBonus[] shots;
    public Sparkle sparkle;
    public GameObject aurora, ball;
    public GameObject[] pegs;
    public Counter levelStopped;
    ResourcePackage hud;
    RecyclingPlant plant;
    /// <summary>
    /// Objects from Make, kept so that Play can activate them all at once.
    /// </summary>
    readonly List<GameObject> built = new List<GameObject>();

    /// <summary>
    /// Each element of levels is one sequence level's colours. The sequence, the score and aurora
    /// values and every peg's visuals are built with one entry per sequence level. The plant must
    /// exist before any Pooled call, and the trail is wired after the sequence so it can share its
    /// colour values.
    /// </summary>
    public void Level(string level, int pegCount, params Colours[][] levels)
    {
        Boot();
        CurrentLevel.Instance.World = "world1";
        CurrentLevel.Instance.Level = level;
        // One manual invoker serves as the target for every event the tests do not observe.
        NMManualInvoker cues = Invoker<NMManualInvoker>(Make("cues"));
        Make("cache").AddComponent<ResourceCache>();
        hud = Make("hud_v2").AddComponent<ResourcePackage>();
        // A single Ultra database of ten digit glyphs: digit d is a prefab registered under its
        // own name with width 1 + d, so "7" is 8 wide.
        hud.databases = new[] { new ResourcePackage.Level { quality = ResourcePackage.Quality.Ultra, entries = new ResourcePackage.DatabaseEntry[10] } };
        for (int d = 0; d < 10; d++)
        {
            NMBounds digit = Host.Prefab("" + d).AddComponent<NMBounds>();
            digit.width = 1f + d;
            Host.RegisterResource("" + d, digit.gameObject);
            hud.databases[0].entries[d] = new ResourcePackage.DatabaseEntry { name = "" + d, assetPath = "" + d };
        }

        plant = Make("recycling").AddComponent<RecyclingPlant>();
        plant.requiredObjects = new[] { new RecyclingPlant.TaggedObject { stored = hud.gameObject } };
        // Pooled parents its spares under plant, so the plant has to exist first.
        GameObject[] pulses = { Pooled("pulse_x1", null), Pooled("pulse_x2", null), Pooled("pulse_x3", null) };
        GameObject lit = Pooled("pegs_lit", null);
        // The wiring runs on the prefab before it is cloned, so every spare popup carries its
        // score, multiplier and ScorePopup.
        GameObject popup = Pooled("score_popup", p =>
        {
            ScoreAndMultiplier numbers = p.AddComponent<ScoreAndMultiplier>();
            numbers.plant = plant;
            numbers.score = Numbers(Build("score", p.transform));
            numbers.multiplier = Numbers(Build("multiplier", p.transform));
            numbers.multiplierX = Build("x", p.transform).AddComponent<TintedAutoReference>();
            numbers.multiplierX.Reset();
            p.AddComponent<ScorePopup>();
        });

        sequence = Make("sequence").AddComponent<ColourSequence>();
        sequence.sequenceLevels = Array.ConvertAll(levels, s => new ColourSequence.SequenceLevel { sequence = s });
        ShowAuroraAction show = Make("completed").AddComponent<ShowAuroraAction>();
        sequence.onColourCompleted = Invoker<NMManualInvoker>(show.gameObject);
        show.auroraBorealis = Make("auroras").AddComponent<AuroraBorealis>();
        aurora = Build("aurora", show.auroraBorealis.transform);
        aurora.AddComponent<TintedAutoReference>();
        Build("beam_01", aurora.transform).AddComponent<ParticleSystem>();
        show.auroraBorealis.auroras = new[] { aurora };

        round = Make("round").AddComponent<GameRound>();
        round.onRoundComplete = cues;
        round.onTimerWarning = round.onTimerWarningCancel = new[] { cues, cues, cues };
        score = Make("score").AddComponent<ScoreCenter>();
        score.round = round;
        score.speedShotTimeout = new[] { 2f, 1.5f, 1f };
        // Per sequence level, peg values run 0, 20, 30, 40 and aurora values run 0, 200, 300, 400.
        score.levelValues = Array.ConvertAll(levels, s => new ScoreCenter.LevelValue { pegs = new[] { 0, 20, 30, 40 } });
        score.auroraValues = Array.ConvertAll(levels, s => new ScoreCenter.LevelValue { pegs = new[] { 0, 200, 300, 400 } });
        score.onMultiplierLost = score.onScoreAdded = cues;
        score.scoreText = Numbers(Make("score_text"));

        Make("impacts").AddComponent<ImpactEffect>().effects = new ImpactEffect.Effect[0];
        StickyController sticky = Make("sticky").AddComponent<StickyController>();
        sparkle = Make("sparkle").AddComponent<Sparkle>();
        sparkle.sides = new[] { cues, cues };
        sparkle.icons = new GameObject[(int)Names.NumberOf];
        bonuses = Make("bonuses").AddComponent<AvailableBonuses>();
        // Four bonuses, created in order so their ids come out 0 to 3; none gets thresholds.
        shots = new BaseBonus[] { Bonus<ColouriserSuperShot>(), Bonus<CollectorSuperShot>(), Bonus<LongShot>(), Bonus<ChainShot>() };

        pocket = Make("pocket").AddComponent<Pocket>();
        sticky.pocket = sparkle.pocket = round.pocket = show.pocket = pocket;
        pocket.boundedCamera = Make("camera").AddComponent<BoundedCameraFollow>();
        pocket.boundedCamera.gameObject.AddComponent<Camera>();
        pocket.beamRoot = Build("tracker").AddComponent<AuroraBeamTracker>();
        pocket.beamRoot.beamRoot = Build("beam");
        pocket.beamRoot.launcher = Build("launcher").transform;
        pocket.ballEntranceRail = Make("rail");
        Host.AddClip(pocket.ballEntranceRail.AddComponent<Animation>(), "ball_enter", 0.5f);
        pocket.partReadyTimer = Invoker<NMTimedOneShotInvoker>(Build("party_ready").AddComponent<PartyReadyAction>().gameObject);
        pocket.partReadyTimer.delay = 0f;
        // One object fills all four party roles, and its transform is both the container and the
        // entrance focus.
        pocket.partyShowers = pocket.partyHiders = pocket.faces = pocket.names = new[] { Make("party") };
        pocket.partyContainers = new[] { pocket.partyEntranceFocus = pocket.faces[0].transform };
        // The ball prefab and the pocket's only party prefab; its SphereCollider is copied into
        // each instance.
        AuroraBall adora = Host.Prefab("adora").AddComponent<AuroraBall>();
        adora.gameObject.AddComponent<SphereCollider>();
        adora.voices = adora.gameObject.AddComponent<PlayVoiceEffects>();
        adora.voices.categories = new PlayVoiceEffects.Category[0];
        adora.onColourChangeEffect = Host.Prefab("colour_change");
        Trail trail = Host.Prefab("trail").AddComponent<Trail>();
        trail.flare = trail.ring = trail.trail = trail.sparkle = Build("particles", trail.transform).AddComponent<ParticleSystem>();
        trail.colours = sequence.colourValues;
        trail.trailDimmer = new float[6];
        trail.burstPrefab = Host.Prefab("burst");
        // Each burst carries NextBallAction, fired by a one-shot timer whose delay is the trail's
        // timeRemainingAtBurst.
        trail.burstPrefab.AddComponent<NextBallAction>();
        Invoker<NMTimedOneShotInvoker>(trail.burstPrefab).delay = trail.timeRemainingAtBurst;
        adora.particleTrailPrefab = adora.particleSuperTrailPrefab = trail.gameObject;
        pocket.partyPrefabs = new[] { adora.gameObject };
        levelStopped = Count();
        pocket.onLevelStopped = levelStopped.Invoker;
        pocket.onStopSequenceCompleted = pocket.onLevelCompleted = cues;

        GameObject pegsRoot = Make("pegs");
        pegsRoot.AddComponent<SyncCurrentColourWithPegs>();
        // Six shared looks; converting an array of six nulls just calls Build six times.
        GameObject[] looks = Array.ConvertAll(new GameObject[6], g => Build("look"));
        pegs = new GameObject[pegCount];
        for (int i = 0; i < pegCount; i++)
        {
            GameObject peg = pegs[i] = Prop("peg");
            peg.transform.parent = pegsRoot.transform;
            // Pegs sit 3 units apart on x at height 10, so the second peg is at (3, 10, 0).
            peg.transform.position = new Vector3(3f * i, 10f, 0f);
            SyncColourIndex index = peg.AddComponent<SyncColourIndex>();
            index.levelVisualisations = Array.ConvertAll(levels, s => new SyncColourIndex.LevelVisualisation { colour = looks });
            index.allChangedPrefab = lit;
            peg.AddComponent<NextColourInSequenceAction>().peg = index;
            ScorePegAction scorer = peg.AddComponent<ScorePegAction>();
            scorer.pulsePrefabs = pulses;
            scorer.scorePrefab = popup;
            // Lets the peg act on the collision messages Collide sends it.
            Invoker<NMCollisionVolumeEventInvoker>(peg);
        }
    }

    /// <summary>
    /// Makes an inactive prefab with Recyclable, applies the optional wiring, and clones it 16
    /// times into the plant. The clones inherit the inactive state. Instantiate names clones with a
    /// "(Clone)" suffix, so each is renamed back to the prefab's name, which Used filters on.
    /// </summary>
    GameObject Pooled(string name, Action<GameObject> wire)
    {
        GameObject prefab = Host.Prefab(name);
        prefab.active = false;
        prefab.AddComponent<Recyclable>();
        wire?.Invoke(prefab);
        for (int i = 0; i < 16; i++)
        {
            GameObject spare = (GameObject)UnityEngine.Object.Instantiate(prefab);
            spare.name = name;
            spare.transform.parent = plant.transform;
        }
        return prefab;
    }

    public MultiColouredNumbers Numbers(GameObject go)
    {
        MultiColouredNumbers numbers = go.AddComponent<MultiColouredNumbers>();
        numbers.indices = new[] { new MultiColouredNumbers.IndexKeys { keys = Array.ConvertAll(hud.databases[0].entries, e => e.name) } };
        numbers.package = hud;
        return numbers;
    }

    public T Bonus<T>(params float[] thresholds) where T : BaseBonus
    {
        T bonus = Make("bonus", bonuses.transform).AddComponent<T>();
        // Make has just added this bonus as the newest child, so the id is the child count minus
        // one: the third bonus gets 2.
        bonus.id = (Names)bonuses.transform.childCount - 1;
        Thresholds(bonus, thresholds);
        return bonus;
    }

    public static void Thresholds(BaseBonus bonus, params float[] thresholds)
    {
        // Every threshold is worth 5 points; no thresholds give an empty list.
        bonus.magnetudes = Array.ConvertAll(thresholds, t => new BaseBonus.Magnetude { threshold = t, points = 5 });
    }

    public GameObject Prop(string tag)
    {
        GameObject prop = Make(tag);
        prop.tag = tag;
        prop.AddComponent<SphereCollider>();
        return prop;
    }

    public static T Invoker<T>(GameObject go) where T : CALTATRO.BaseInvoker
    {
        T invoker = go.AddComponent<T>();
        invoker.Reset();
        return invoker;
    }

    public Counter Count()
    {
        // Made through Make, so the counter wakes with the scene in Play.
        Counter counter = Make("counter").AddComponent<Counter>();
        Invoker<NMManualInvoker>(counter.gameObject);
        return counter;
    }

    // Wakes with the rest of the scene.
    public GameObject Make(string name, Transform parent = null)
    {
        GameObject go = Build(name, parent);
        built.Add(go);
        return go;
    }

    // The scene wakes, the party is ready and the ball on the rail is launched (as Launcher does).
    public void Play()
    {
        // Bonuses are reset before the scene wakes. Objects are then activated in creation order,
        // and two frames pass before the pocket's current ball is taken.
        bonuses.Reset();
        built.ForEach(go => go.active = true);
        Host.Frames(2);
        ball = pocket.Current.gameObject;
        ball.active = true;
        ball.transform.parent = pocket.transform;
    }

    // The engine's collision (or, with a trigger's message, the trigger): each side hears of the other.
    public void Collide(GameObject prop, string message = "OnCollisionEnter")
    {
        // For each side, with i = 0 the ball and i = 1 the prop, the other side is colliders[1 -
        // i]. A collision message carries a Collision with one contact at the prop's position
        // facing up, while a trigger message carries the other Collider alone. DontRequireReceiver
        // keeps objects without a handler from raising an error.
        Collider[] colliders = { ball.GetComponent<Collider>(), prop.GetComponent<Collider>() };
        for (int i = 0; i < 2; i++)
        {
            object other = message != "OnCollisionEnter" ? colliders[1 - i]
                : new Collision(colliders[1 - i], new[] { new ContactPoint(prop.transform.position, Vector3.up) }, Vector3.up);
            colliders[i].gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void Hit(GameObject prop)
    {
        // The frame after the collision lets its effects run before the assertions.
        Collide(prop);
        Host.Frame();
    }

    public void Enter(GameObject prop)
    {
        Collide(prop, "OnTriggerEnter");
    }

    public UnityEngine.Object[] Used(string name)
    {
        // FindObjectsOfType returns only active objects, so inactive spares are skipped and the
        // result is the pooled copies in use.
        return Array.FindAll(UnityEngine.Object.FindObjectsOfType(typeof(Recyclable)), r => r.name == name);
    }
}
