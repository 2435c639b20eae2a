/*
 * Drives a pooled boss runner through three phases: it starts slower than the player until the gap
 * closes, then matches the player's normal speed, and after a failed boss fight it accelerates
 * away. Global events start the run, end the fight and announce power-ups; `OnEnable` and
 * `OnDisable` subscribe and unsubscribe the handlers. `FixedUpdate` recomputes the target speed
 * from the current phase, then builds one acceleration force from the forward and lane steps. Each
 * power-up event starts a coroutine that waits until the power-up is close, then moves into or out
 * of its lane according to an odds roll.
 */
using UnityEngine;
using System.Collections;

public class Boss : Character
{
    private bool initialized = false;
    private Vector3 zero;
    private Vector3 fw = Vector3.forward;
    
    private GameObject myGo;
    private float approachingDistToPlayer;
    private float approachingSpeedDec;
    public enum RunningState
    {
        Approaching = 0,
        Staying,
        Escaping
    }
    private RunningState runningState;

    /// <summary>
    /// Caches components only once, because `OnEnable` runs again each time the pooled object is
    /// reactivated.
    /// </summary>
    private void init()
    {
        if (!initialized)
        {
            initialized = true;
            modelRoot = transform.Find("Model");
            shadow = getShadow();
            myCollider = GetComponent<BoxCollider>();
            rb = GetComponent<Rigidbody>();
            myGo = gameObject;
        }
    }

    private void OnEnable()
    {
        init();
        myCollider.enabled = true;
        rb.useGravity = false;
        EventManager.SpawnBoss += StartRunningHandler;
        EventManager.Pause += PauseHandler;
        EventManager.Resume += ResumeHandler;
        EventManager.EndBoss += endBossHandler;
        EventManager.SpawnReductive += spawnReductiveHandler;
    }

    private void OnDisable()
    {
        EventManager.SpawnBoss -= StartRunningHandler;
        EventManager.Pause -= PauseHandler;
        EventManager.Resume -= ResumeHandler;
        EventManager.EndBoss -= endBossHandler;
        EventManager.SpawnReductive -= spawnReductiveHandler;
    }

    public override void StartRunningHandler(object sender, System.EventArgs e)
    {
        // Unsubscribes at once so only the first spawn event starts this run; `OnEnable`
        // subscribes again on the next activation.
        EventManager.SpawnBoss -= StartRunningHandler;

        SpawnBossEventArgs arg = e as SpawnBossEventArgs;
        if (arg != null)
        {
            currentLane = newLane = arg.LaneIni;
        }
        else
        {
            currentLane = newLane = Lane.Middle;
        }
        rb.isKinematic = false;
        modelRoot.rotation = Quaternion.Euler(0f, 0f, 0f);
        rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        approachingDistToPlayer = CoreConfig.Instance.boss.BossDistToPlayer;
        // Scales the slowdown by how fast the player is set to run relative to normal speed, so a
        // faster player means a slower boss and quicker catching up.
        float speedRatioPlayer = CoreConfig.Instance.players[0].speed.SpeedPlayer / GameplayData.SpeedNormalPlayer;
        approachingSpeedDec = speedRatioPlayer * CoreConfig.Instance.boss.BossApproachingSpeedDec;
        initSpeed();
        smoothingPause = false;
        running = true;
        runningState = RunningState.Approaching;
    }

    public override void EndRunningHandler(object sender, System.EventArgs e)
    {
        EndRunning();
    }

    public void EndRunning()
    {
        running = false;
    }

    private void FixedUpdate()
    {
        if (GameplayData.Playing && !GameplayData.Pause && running)
        {
            updateTargetSpeed();
            updateKinematics();
        }
    }

    protected override void initSpeed()
    {
        accelFw = GameplayData.AccelPlayerFw;
        accelBw = GameplayData.AccelPlayerBw;
        accelChangeLaneX = 380f;
        accelChangeLaneEndX = 120f;
        rotCoef = 0.01f;
        // With normal speed 20 and a slowdown of 0.1, the boss starts at 18, so the player gains
        // on it until the approach threshold is reached.
        targetSpeed = GameplayData.SpeedNormalPlayer - GameplayData.SpeedNormalPlayer*approachingSpeedDec;
        rb.velocity = new Vector3(0, 0, targetSpeed);
    }

    protected override void updateTargetSpeed()
    {
        if (runningState == RunningState.Staying)
        {
            targetSpeed = GameplayData.SpeedNormalPlayer;
            if (IsChangingLane())
            {
                targetSpeed += draftSpeedInc;
            }
            if (targetSpeed > GameplayData.SpeedMaxPlayer)
            {
                targetSpeed = GameplayData.SpeedMaxPlayer;
            }
        }
        else if (runningState == RunningState.Escaping)
        {
            // Adds 1 on every physics step while escaping, so the target speed keeps rising until
            // the run ends.
            targetSpeed++;
        }
    }
    
    protected override void updateKinematics()
    {
        Vector3 force = zero;
        if (smoothingPause)
        {
            // During a pause transition, only damping proportional to the current velocity is
            // applied, which brakes the boss smoothly.
            force.x -= rb.velocity.x * gripPauseX * Time.fixedDeltaTime;
            force.z -= rb.velocity.z * gripPauseZ * Time.fixedDeltaTime;
        }
        else
        {
            updateForward(ref force);
            updateLane(ref force);
        }
        rb.AddForce(force, ForceMode.VelocityChange);
        // Yaws the model toward its lateral motion; an x velocity of 10 with `rotCoef` 0.01 gives
        // the heading (0.1, 0, 1).
        Vector3 fw = new Vector3(rb.velocity.x*rotCoef, 0f, 1f);
        rb.MoveRotation(Quaternion.LookRotation(fw));
    }

    protected override void updateForward(ref Vector3 force)
    {
        // Compares the boss's back with the player's front; the state change makes `OnBossReady`
        // fire only once per run.
        if (runningState == RunningState.Approaching && GetBackPos().z - GameplayData.Player.GetFrontPos().z < approachingDistToPlayer)
        {
            runningState = RunningState.Staying;
            EventManager.OnBossReady();
        }

        // No z force is applied between `targetSpeed` and `targetSpeed + 1`, which keeps the boss
        // from swinging back and forth around the target.
        if (rb.velocity.z <= targetSpeed)
        {
            float factor = IsChangingLane() ? accelChangeLaneFactorZ : 1f;
            force.z = accelFw * factor * Time.fixedDeltaTime;
        }
        else if (rb.velocity.z >= targetSpeed + 1f)
        {
            force.z = accelBw * Time.fixedDeltaTime;
        }
    }

    private void endBossHandler(object sender, EndBossEventArgs e)
    {
        if (e.Success)
        {
            EventManager.OnOpponentExplosion(transform, true, true);
            // The explosion centre is one unit ahead of the boss along its facing.
            StartCoroutine(bossExplode(30f, rb.position + transform.forward, 5f, 1f, 60f));
        }
        else
        {
            // The escaping state makes `updateTargetSpeed` raise the speed every step until
            // `bossEscape` ends the run.
            runningState = RunningState.Escaping;
            StartCoroutine(bossEscape(e.EndingDuration));
        }

    }

    IEnumerator bossEscape(float endingDuration)
    {
        // Measures the waiting time in race time, starting from when the fight ended.
        float tEnd = GameplayData.RaceTime;
        while (GameplayData.RaceTime - tEnd < endingDuration)
        {
            yield return 0;
        }
        EndRunning();
    }

    IEnumerator bossExplode(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, float forwardForce)
    {
        // Lifts the Y-position and rotation locks so the explosion can throw and spin the body;
        // the forces are applied one frame later.
        rb.constraints = RigidbodyConstraints.None;
        yield return 0;
        rb.AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.VelocityChange);
        rb.AddForce(fw * forwardForce, ForceMode.VelocityChange);
        myCollider.enabled = false;
        EndRunning();
    }

    private void spawnReductiveHandler(object sender, SpawnReductiveEventArgs e)
    {
        // The odds scale from min at the lose distance to max at zero distance; with min 20, max
        // 80 and a ratio of 0.25, oods is 20 + 60 × 0.75 = 65.
        float oods = GameplayData.events.boss.BossChangeReductorOddsMin + (GameplayData.events.boss.BossChangeReductorOddsMax - GameplayData.events.boss.BossChangeReductorOddsMin) * (1 - GameplayData.BossDistanceToPlayer / GameplayData.BossLoseDistance);
        // `Random.Range` with integer bounds returns 0 to 99, so oods 65 succeeds with a
        // probability of 65%.
        bool success = Random.Range(0, 100) < oods;

        StartCoroutine(changeLane(success, e.PoolObj, e.Lane));
        // Resets both the target speed and the z velocity to the normal player speed in a single
        // assignment expression.
        rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y, targetSpeed = GameplayData.SpeedNormalPlayer);
    }

    private IEnumerator changeLane(bool success, PoolObj obj, Lane lane)
    {
        Transform t = obj.Obj.transform;
        // Waits until the power-up is within 30 units ahead of the boss's front, or stops waiting
        // if the boss has been deactivated.
        while (t.position.z - GetFrontPos().z > 30f && myGo.activeSelf)
        {
            yield return 0;
        }
        if (myGo.activeSelf)
        {
            // Success moves the boss into the power-up's lane; failure moves it out only if it is
            // already in that lane, and otherwise it stays where it is.
            if (success && currentLane.Pos != lane.Pos)
            {
                changeLane(lane);
            }
            else if (!success && currentLane.Pos == lane.Pos)
            {
                //move to lane RIGHT if currentLane == LEFT, lane LEFT if currentLane == RIGHT, random right/left if the currentLane == MIDDLE
                if (currentLane.Pos == Lane.Left.Pos)
                {
                    changeLane(onNextLane(currentLane, InputAction.Right));
                }
                else if (currentLane.Pos == Lane.Right.Pos)
                {
                    changeLane(onNextLane(currentLane, InputAction.Left));
                }
                else
                {
                    changeLane(onNextLane(currentLane, Random.Range(0,2) == 0? InputAction.Left : InputAction.Right));
                }
            }
        }
    }
}
