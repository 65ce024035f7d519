using Xunit;

using UnityEngine;

using static LevelScene;

public class BallInteractionTests : SceneTest
{
    /// <summary>
    /// A press and a release at the launcher's own position, with nothing between, are expected to
    /// launch the ball that Enter returned.
    /// </summary>
    static AuroraBall Launched()
    {
        Level(1);
        AuroraBall ball = Enter();
        Finger(launcher.transform.position, TouchPhase.Began);
        Finger(launcher.transform.position, TouchPhase.Ended);
        return ball;
    }

    /// <summary>
    /// RequireReceiver makes a message that no component on the target handles an error instead of
    /// passing unnoticed.
    /// </summary>
    static void Send(Component target, string message, object value)
    {
        target.gameObject.SendMessage(message, value, SendMessageOptions.RequireReceiver);
    }

    [Fact]
    public void AffectorsShapeTheFlightWithinTheTerminalVelocity()
    {
        AuroraBall ball = Launched();
        Rigidbody body = ball.rigidbody;
        Collider collider = ball.GetComponent<Collider>();
        // 30 upward is twice the expected limit; one update later the speed is exactly 15, so it
        // is capped rather than merely slowed.
        body.velocity = new Vector3(0f, 30f, 0f);
        Host.Frame();
        Assert.Equal(15f, body.velocity.magnitude, 0.001f);

        body.velocity = Vector3.zero;
        Wind wind = new GameObject("wind").AddComponent<Wind>();
        wind.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
        AntiGravity lift = new GameObject("anti_gravity").AddComponent<AntiGravity>();
        // Only the ball's own collider counts: the peg's exit from the wind and entry into the
        // lift are expected to change nothing, leaving the +3 that wind and lift give together.
        Send(wind, "OnTriggerEnter", collider);
        Send(lift, "OnTriggerEnter", collider);
        Collider peg = new GameObject("peg").AddComponent<SphereCollider>();
        Send(wind, "OnTriggerExit", peg);
        Send(lift, "OnTriggerEnter", peg);
        Assert.Equal(3f, Change(body).y, 0.001f);
        // With the ball out of the wind and the lift switched off, the change is -2, the fall with
        // neither affector.
        Send(wind, "OnTriggerExit", collider);
        lift.gameObject.active = false;
        Assert.Equal(-2f, Change(body).y, 0.001f);

        StickyController.Instance.canStick = true;
        // null is sent as the collision, so the patch is expected to act without reading one; with
        // canStick set, the ball should be at rest after 25 frames.
        Send(new GameObject("sticky_patch").AddComponent<StickyPatch>(), "OnCollisionEnter", null);
        Host.Frames(25);
        Assert.Equal(Vector3.zero, body.velocity);
        // It should then come loose and fall: faster than -0.5 after 15 frames, and faster than -5
        // after 45 more.
        Host.Frames(15);
        Assert.True(body.velocity.y < -0.5f);
        Host.Frames(45);
        Assert.True(body.velocity.y < -5f);
    }

    [Fact]
    public void APortalSendsTheBallToItsExitAndStaysShutUntilItLeaves()
    {
        AuroraBall ball = Launched();
        Collider collider = ball.GetComponent<Collider>();
        PortalEntrance entrance = new GameObject("portal").AddComponent<PortalEntrance>();
        entrance.transform.position = new Vector3(12f, 6f, 0f);
        entrance.onEnter = Marker<NMManualInvoker>(out _);
        PortalEntrance back = new GameObject("portal").AddComponent<PortalEntrance>();
        back.transform.position = new Vector3(20f, 14f, 0f);
        PortalExit exit = entrance.exit = back.gameObject.AddComponent<PortalExit>();
        exit.Reset();
        exit.onExit = Marker<NMManualInvoker>(out GameObject exited);

        // The peg entering after the ball is expected to be ignored, while the ball itself
        // vanishes with its trail hidden.
        Send(entrance, "OnTriggerEnter", collider);
        Send(entrance, "OnTriggerEnter", new GameObject("peg").AddComponent<SphereCollider>());
        Assert.False(ball.gameObject.active || ball.Trail.Visible);
        // 31 frames later the ball sits at back's position (20, 14, 0) but is still inactive, back
        // is shut and onExit's marker is on; 31 more frames bring the ball and trail back.
        Host.Frames(31);
        Assert.Equal(back.transform.position, ball.transform.position);
        Assert.True(!back.IsOpen && exited.active && !ball.gameObject.active);
        Host.Frames(31);
        Assert.True(ball.gameObject.active && ball.Trail.Visible);
        // Entering back while it is shut sends the ball nowhere: after 31 frames it has flown on
        // above back's y of 14, and leaving back opens it again.
        Send(back, "OnTriggerEnter", collider);
        Host.Frames(31);
        Assert.True(ball.transform.position.y > 14f);
        Send(back, "OnTriggerExit", collider);
        Assert.True(back.IsOpen);
    }

    [Fact]
    public void ACollisionShowsItsEffectScoresTheBonusAndSpeaks()
    {
        AuroraBall ball = Launched();
        new GameObject("impacts").AddComponent<ImpactEffect>().effects = new[] { new ImpactEffect.Effect { tag = "peg", prefab = Host.Prefab("spark") } };
        EnvironmentInteractionBonus bonus = Build("bonus").AddComponent<EnvironmentInteractionBonus>();
        bonus.propTag = "peg";
        // The threshold of 2 matches the two collisions sent below, which the bonus is expected to
        // reach.
        bonus.magnetudes = new[] { new Aurora.BaseBonus.Magnetude { threshold = 2f, name = AvailableBonuses.Instance.bonusAchievementName } };
        bonus.gameObject.active = true;
        AvailableBonuses.Instance.bonuses = new Aurora.BaseBonus[] { bonus };

        GameObject faces = Build("faces");
        faces.tag = "expressions";
        AnimatedTear[] tears = { Build("smile", faces.transform).AddComponent<AnimatedTear>(), Build("wince", faces.transform).AddComponent<AnimatedTear>() };
        foreach (AnimatedTear tear in tears)
        {
            tear.frames = new[] { tear.gameObject };
            tear.frameTimes = new[] { 1f };
            tear.frameEvents = new NMManualInvoker[1];
        }
        faces.AddComponent<FacialExpressions>().expressions = tears;
        faces.active = true;
        PlayVoiceEffects voices = ball.voices = Build("voices", ball.transform).AddComponent<PlayVoiceEffects>();
        voices.mouthPrefab = Host.Prefab("mouth");
        voices.mouthPrefab.AddComponent<Mouth>();
        voices.categories = new[] { new PlayVoiceEffects.Category { name = "peg", pool = new[] {
            new PlayVoiceEffects.ClipChance { clip = new AudioClip("ouch", 0.5f), facialExpression = "wince" } } } };
        voices.gameObject.active = true;
        Trail trail = ball.Trail;

        GameObject peg = new GameObject("peg");
        peg.tag = "peg";
        // Contact at (3, 4, 0) with its normal pointing right; the velocity passed is upward.
        Collision hit = new Collision(peg.AddComponent<SphereCollider>(), new[] { new ContactPoint(new Vector3(3f, 4f, 0f), Vector3.right) }, Vector3.up);
        // Sent twice: the two hits give the two mouths counted below and meet the bonus threshold
        // of 2.
        Send(ball, "OnCollisionEnter", hit);
        Send(ball, "OnCollisionEnter", hit);
        // The spark clone is expected at the contact point, turned so its up lies along the
        // contact normal, right.
        Transform effect = GameObject.Find("spark(Clone)").transform;
        Assert.Equal(new Vector3(3f, 4f, 0f), effect.position);
        Assert.Equal(0f, Vector3.Distance(Vector3.right, effect.rotation * Vector3.up), 0.001f);
        Host.Frame();
        // One update later the bonus counts as achieved, the ball's trail is a new object, and
        // wince has replaced smile.
        Assert.True(AvailableBonuses.Instance.BonusAchieved && trail != ball.Trail);
        Assert.True(tears[1].gameObject.active && !tears[0].gameObject.active);
        Assert.Equal(2, voices.GetComponentsInChildren<Mouth>().Length);
        Host.Frames(30);
        Assert.Empty(voices.GetComponentsInChildren<Mouth>());
    }

    [Fact]
    public void ALinearPathGoesThereAndBack()
    {
        LinearPath path = Build("path").AddComponent<LinearPath>();
        foreach (Vector3 point in new[] { Vector3.zero, Vector3.right, new Vector3(1f, 1f, 0f) })
        {
            // Each point is a child of the path, placed at (0,0,0), (1,0,0) and (1,1,0) after it
            // is added.
            path.controlPoints.Add(Build("point", path.transform).transform);
            path.controlPoints[path.controlPoints.Count - 1].position = point;
        }
        path.gameObject.active = true;
        // One way is 1 + 1 = 2, so the length 4 counts the way back too; 0.625 of 4 is 2.5 units,
        // which runs to (1, 1) and 0.5 back down to (1, 0.5, 0), whereas one way only would give
        // (1, 0.25, 0).
        Assert.Equal(4f, path.length);
        Assert.Equal(new Vector3(1f, 0.5f, 0f), path.PositionAlongPath(0.625f));
    }
}
