/*
 * Pushes the pocket's current ball with a vertical beam centred on this object's x. Each frame
 * while enabled, Update measures the ball's horizontal offset from the beam. Within half of
 * outerWidth the ball gets an inverted-gravity push and a sideways spin push, scaled by the
 * falloff curves and by a power that eases from initialPower down to power after enabling. Outside
 * that width both pushes are removed. UpdateDisabled is called each frame from another component
 * and tilts the ball by device acceleration through a third affector. OnDisable removes the beam's
 * two affectors.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Beam/Aurora Beam")]
public class AuroraBeam : MonoBehaviour
{
    public Pocket pocket;

    public float innerWidth = 2.5f;
    public float outerWidth = 5.0f;
    public float initialPower = 2.0f;
    public float power = 1.0f;
    public float spinPower = 1.0f;
    public AnimationCurve powerFalloff;
    public AnimationCurve spinFalloff;
    public float powerFalloffTime = 1.0f;

    public float accelerometerPower = 1.0f;
    public AnimationCurve accelerometerFalloff;
    public AnimationCurve flatAccelerometerFalloff;
    public float zAccelerationFlatCutoff = 0.9f;

    InvertGravityAffector ballAffector;
    PushAlongAxisAffector spinAffector;
    PushAlongAxisAffector accelerometerAffector;
    /// <summary>
    /// Seconds left of the post-enable power boost; OnEnable resets it and Update counts it down to
    /// zero.
    /// </summary>
    float falloffTimer;

    public void OnEnable()
    {
        ballAffector = new InvertGravityAffector(power);

        spinAffector = new PushAlongAxisAffector();
        spinAffector.axis = Vector3.right;

        // Restarting the countdown on every enable means each reactivation of the beam starts
        // again at initialPower.
        falloffTimer = powerFalloffTime;
    }

    public void Update()
    {
        falloffTimer -= Time.deltaTime;
        falloffTimer = Mathf.Max(falloffTimer, 0.0f);

        float alpha = falloffTimer / powerFalloffTime;

        // alpha runs from 1 at enable to 0 once powerFalloffTime has passed, so the push starts at
        // initialPower and settles at power; with the defaults and a 1 s falloff, half a second in
        // gives alpha 0.5 and a power of 1.5.
        float dynamicPower = Mathf.Lerp(power, initialPower, alpha);
        float dynamicSpinPower = 0.0f;
        bool inBowl = false;
        bool inVortex = false;
        AuroraBall current = pocket.Current;
        if (current != null)
        {
            Vector3 position = current.transform.position;
            float offset = position.x - transform.position.x;

            // With the defaults the bowl is |offset| < 2.5 and the vortex |offset| < 1.25, so the
            // vortex always lies inside the bowl.
            inBowl = Mathf.Abs(offset) < outerWidth * 0.5f;
            inVortex = Mathf.Abs(offset) < innerWidth * 0.5f;

            if (inBowl)
            {
                current.AddAffector(ballAffector);
                current.AddAffector(spinAffector);

                // Spin acts only in the ring between the vortex and the bowl edge; inside the
                // vortex dynamicSpinPower stays 0, so the spin affector is attached but carries no
                // power. Its sign follows the ball's side of the beam: positive when the ball is
                // to the right.
                if( !inVortex )
                {
                    if (position.x > transform.position.x)
                    {
                        dynamicSpinPower = spinPower;
                    }
                    else
                    {
                        dynamicSpinPower = -spinPower;
                    }
                }
            }
            else
            {
                current.RemoveAffector(ballAffector);
                current.RemoveAffector(spinAffector);
            }

            // x places |offset| between the vortex edge and the bowl edge and picks the point on
            // both falloff curves; powers are still written when the ball is outside the bowl.
            float x = CALTATRO.Math.LinearStep(innerWidth * 0.5f, outerWidth * 0.5f, Mathf.Abs(offset));

            ballAffector.power = powerFalloff.Evaluate(x) * dynamicPower;
            spinAffector.power = spinFalloff.Evaluate(x) * dynamicSpinPower;
        }
    }

    public void UpdateDisabled()
    {
        AuroraBall current = pocket.Current;
        // Created on first call rather than in OnEnable, so it exists even if the beam component
        // itself is never enabled.
        if (accelerometerAffector == null)
        {
            accelerometerAffector = new PushAlongAxisAffector();
            accelerometerAffector.axis = Vector3.right;
        }

        if (current != null)
        {
            current.AddAffector(accelerometerAffector);

            // Device axes are remapped: the device's y becomes world x (negated), its x becomes
            // world y, and z stays.
            Vector3 acceleration = Vector3.zero;
            acceleration.x = -Input.acceleration.y;
            acceleration.y = Input.acceleration.x;
            acceleration.z = Input.acceleration.z;

            // Both angles are in degrees and signed by the x tilt; taking abs of the other axis
            // keeps them within -90..90.
            float uprightTiltAngle = Mathf.Rad2Deg * Mathf.Atan2(acceleration.x, Mathf.Abs(acceleration.y));
            float flatTiltAngle = Mathf.Rad2Deg * Mathf.Atan2(acceleration.x, Mathf.Abs(acceleration.z));

            float power = 0.0f;

            // Below the flat cutoff (0.9 by default) on |z| the device counts as upright and tilt
            // is measured against y; otherwise it counts as flat and tilt is measured against z.
            // The angle maps to -1..1 over ±90°, the magnitude goes through that mode's curve, and
            // the sign is restored; a 45° upright tilt gives curve(0.5).
            if (Mathf.Abs(acceleration.z) < zAccelerationFlatCutoff)
            {
                power = Mathf.Clamp(uprightTiltAngle / 90.0f, -1.0f, 1.0f);
                power = accelerometerFalloff.Evaluate(Mathf.Abs(power)) * Mathf.Sign(power);
            }
            else
            {
                power = Mathf.Clamp(flatTiltAngle / 90.0f, -1.0f, 1.0f);
                power = flatAccelerometerFalloff.Evaluate(Mathf.Abs(power)) * Mathf.Sign(power);
            }

            accelerometerAffector.power = power * accelerometerPower;
        }
    }

    public void OnDisable()
    {
        AuroraBall current = pocket.Current;
        if( current != null )
        {
            current.RemoveAffector(ballAffector);
            current.RemoveAffector(spinAffector);
        }
    }

    public void OnDrawGizmos()
    {
        // Draws the outer (bowl) and inner (vortex) edges as four 500-unit vertical lines in the
        // editor.
        Vector3 position = transform.position;
        Vector3 point = position;
        point.x = position.x - outerWidth * 0.5f;
        Gizmos.DrawLine(point, point + Vector3.up * 500);
        point.x = position.x + outerWidth * 0.5f;
        Gizmos.DrawLine(point, point + Vector3.up * 500);

        point.x = position.x - innerWidth * 0.5f;
        Gizmos.DrawLine(point, point + Vector3.up * 500);
        point.x = position.x + innerWidth * 0.5f;
        Gizmos.DrawLine(point, point + Vector3.up * 500);
    }
};
