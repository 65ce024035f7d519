/*
 * Holds the running score and a speed-shot multiplier. Peg hits add multiplied points, raise the
 * multiplier one step (capped at the last speedShotTimeout entry) and restart its timer. Update
 * counts the timer up; once it passes the current step's timeout, the multiplier drops back to 1
 * and onMultiplierLost fires. Aurora and bonus points are added unmultiplied. A static Instance is
 * set in Awake and cleared in OnDestroy.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Scoring/Center")]
public class ScoreCenter : MonoBehaviour
{
    [System.Serializable]
    public class LevelValue
    {
        /// <summary>
        /// Point values indexed by the integer value of ColourSequence.Colours, one array per
        /// level.
        /// </summary>
        public int[] pegs;
    }

    public MultiColouredNumbers scoreText;
    /// <summary>
    /// One timeout per multiplier step; its length also caps how high the multiplier can go.
    /// </summary>
    public float[] speedShotTimeout;

    public LevelValue[] levelValues;
    public LevelValue[] auroraValues;

    public NMManualInvoker onMultiplierLost;
    public NMManualInvoker onScoreAdded;

    public GameRound round;

    /// <summary>
    /// Zero-based step: Multiplier reports this value plus one, and the step also indexes
    /// speedShotTimeout.
    /// </summary>
    int speedShotMultiplier;
    int score;
    float speedTimer;

    public int pointsPerSecondRemaining = 10;

    static ScoreCenter instance = null;

    public static ScoreCenter Instance { get { return instance; } }

    public int Score { get { return score; } }
    public int Multiplier { get { return speedShotMultiplier + 1; } }
    public float MultiplierTimer { get { return speedTimer; } }
    public float MultiplierTimeout { get { return speedShotTimeout[speedShotMultiplier]; } }

    /// <summary>
    /// Counts whole seconds only; 12.7 seconds left at 10 points per second gives 120.
    /// </summary>
    public int TimeRemainingBonus { get { return pointsPerSecondRemaining * Mathf.FloorToInt(round.TimeRemaining); } }

    public int BasePegForColour(int level, ColourSequence.Colours colour)
    {
        return levelValues[level].pegs[(int)colour];
    }

    public void Awake()
    {
        instance = this;
    }

	public void OnDestroy()
	{
        instance = null;
	}

    public void OnEnable()
    {
        // MaxValue marks the timer as idle because it is never below a timeout, so Update does not
        // count it.
        speedTimer = float.MaxValue;
    }

    public int AddPoints(int points, bool multiply = true)
    {
        // Example: 50 points at multiplier 3 adds 150 to the score and returns 150.
        int actual = multiply ? points * Multiplier : points;
        score += actual;
        onScoreAdded.Invoke();
        return actual;
    }

    public int AddPeg(int level, ColourSequence.Colours colour)
    {
        // The points use the multiplier from before this hit; the raise applies to the next hit.
        int actual = AddPoints(BasePegForColour(level, colour));
        // Multiplier is the step plus one, so this advances one step, clamped to the last timeout
        // index. With 4 timeouts the step goes 0, 1, 2, 3 and then stays at 3.
        speedShotMultiplier = Mathf.Min(Multiplier, speedShotTimeout.Length - 1);
        // Restarting at zero makes Update count toward the new step's timeout.
        speedTimer = 0;
        return actual;
    }

    public int AddAurora(int level, ColourSequence.Colours colour)
    {
        return AddPoints(auroraValues[level].pegs[(int)colour], false);
    }

	public void Update()
	{
	    scoreText.Number = score;

	    if (speedTimer < speedShotTimeout[speedShotMultiplier])
	    {
	        speedTimer += Time.deltaTime;

            // Once the timeout passes, the multiplier returns to 1, and MaxValue stops counting
            // until the next peg.
            if (speedTimer > speedShotTimeout[speedShotMultiplier])
            {
                speedShotMultiplier = 0;
                speedTimer = float.MaxValue;
                onMultiplierLost.Invoke();
            }
	    }
	}
}
