/*
 * Drives the racing player's physics and state: forward speed, lane changes, collision knockback,
 * slipstream combos, ramp lift and jump arcs, and timed reductive speed effects. Event handlers
 * set flags such as hitOn, lift, jump, rotate and reductive, and stamp each with
 * GameplayData.RaceTime. LateUpdate later expires the timed states and scans for slipstream.
 * FixedUpdate moves the transform through any lift, jump or model rotation, then recomputes the
 * target speed and acceleration, then applies velocity-change forces to the rigidbody. Awake must
 * run before StartRunningHandler, which resets every state group and reads the reductive tuning
 * from CoreConfig, because the reset code uses rb.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

abstract public class Player : Character
{
    /* Constants */
    Vector3 fw = Vector3.forward;
    Vector3 up = Vector3.up;
    Vector3 right = Vector3.right;
    Vector3 zero = Vector3.zero;

    /* Configuration */
    protected float accelTurbo = 100.0f;
    float rotationSpeed = 1.0f;

    /// <summary>
    /// The lift climbs liftHeight over liftLength of travel; the bounce values give the small hop
    /// that follows an Animal landing. The *Rot values set how fast the model pitches, and v0y, g
    /// and the parab angles shape the jump arc.
    /// </summary>
    float liftHeight = 2.0f;
    float liftLength = 6.0f;
    float liftRot = 3.75f;
    float bounceHeight = 0.1f;
    float bounceLength = 0.5f;
    float bounceRot = 2.0f;
    float bounceSpeed = 7.0f;
    float jumpRot = -1.0f;
    float jumpSpeed = 5.0f;
    float v0y = 30.0f;
    float jumpParabAngle = Mathf.PI / 5;
    float bounceParabAngle = Mathf.PI / 9;
    float g = 9.8f;

    // Reductive
    float reductiveSpeedInc = 10f;
    float reductiveSpeedDec = -10f;
    float reductiveDuration = 1.0f;

    // Collisions
    Opponent lastCollisionOpp = null;
    int opponentLayer;
    int rampLayer;

    // Slipstream
    bool ignoreSlipStream = false;

    // Rotation
    bool rotate = false;
    Quaternion rotationTarget;

    // Lift
    bool lift = false;
    float angleRot = 0f;
    float length = 0f;
    float height = 0f;
    float liftSpeedY = 0f;
    bool bounce = false;

    // Jump
    bool jump = false;
    Vector3 parabDir = Vector3.zero;
    float tParab = 0f;
    float v0z = 0f;

    // Hit
    bool hitOn = false;
    float hitTime = 0f;
    float hitRampTime = 0f;
    Collider lastHitCollider = null;
    float lastHitTime = 0f;

    enum ReductiveBehaviour { Disable, Good, Evil };
    ReductiveBehaviour reductive = ReductiveBehaviour.Disable;
    float reductiveTime = 0f;

    /// <summary>
    /// Toggles between 0 and 1 so the slipstream raycast runs on every second LateUpdate.
    /// </summary>
    int updateCount = 0;
    /* Unity calls functions
     * Awake, Start, Update in order */

    protected Player(){}

    void Awake(){
        opponentLayer = LayerMask.NameToLayer("Opponent");
        rampLayer = LayerMask.NameToLayer("Ramp");

        rb = GetComponent<Rigidbody>();
        myCollider = GetComponent<BoxCollider>();
        modelRoot = transform.Find("Model");
        shadow = getShadow();
    }

    /// <summary>
    /// Resets every state group and marks the player running. The reductive increments scale with
    /// the square of the configured player speed over normal speed. For example, a configured speed
    /// 1.5 times normal gives 2.25 times the boss increments.
    /// </summary>
    public override void StartRunningHandler(object sender, EventArgs e){
        initHit();
        initReductive();
        initSlipStream();
        initSpeed();
        initPos();
        initJumpRamp();
        rotate = false;
        smoothingPause = false;
        this.running = true;

        reductiveDuration = CoreConfig.Instance.boss.BossReductiveDuration;

        float multiplier = CoreConfig.Instance.players[0].speed.SpeedPlayer / GameplayData.SpeedNormalPlayer;
        reductiveSpeedInc = multiplier * multiplier * CoreConfig.Instance.boss.BossReductiveSpeedInc;
        reductiveSpeedDec = multiplier * multiplier * CoreConfig.Instance.boss.BossReductiveSpeedDec;
    }

    public override void EndRunningHandler(object sender, EventArgs e){
        this.rb.velocity = zero;
        this.running = false;
    }

    /// <summary>
    /// Only clears running, so updateKinematics switches to dead-grip damping and the player slows
    /// gradually instead of stopping at once.
    /// </summary>
    public void RaceTimeOutHandler(object sender, EventArgs e){
        this.running = false;
    }

    /// <summary>
    /// Both abort-timeout and save-me resume through continueRunning.
    /// </summary>
    public void AbortRaceTimeOutHandler(object sender, EventArgs e){
        this.continueRunning();
    }

    public void SaveMeHandler(object sender, EventArgs e){
        this.continueRunning();
    }

    public void StartTutorialHandler(object sender, EventArgs e){
        ignoreSlipStream = true;
    }
    
    public void EndTutorialHandler(object sender, EventArgs e){
        ignoreSlipStream = false;
    }

    public void StartTutorialStepHandler(object sender, StartTutorialStepEventArgs e){
        if(e.Step == Tutorial.TutorialStep.SlipStream2 || e.Step == Tutorial.TutorialStep.Turbo){
            EventManager.OnAddCombo(1);
            RaycastHit hit;

            Vector3 from = transform.position + fw * 3f + up * 0.5f;
            LayerMask maskOpponent = 1 << opponentLayer;

            if(Physics.Raycast(from, fw, out hit, 20.0f, maskOpponent)) {
                if(hit.collider != null && lastHitCollider != hit.collider) {
                    EventManager.OnGetItemSlipSteam(hit.transform.GetInstanceID());
                }
            }
        }
    }

    /// <summary>
    /// Resumes running and retargets newLane from closestLane.
    /// </summary>
    private void continueRunning(){
        running = true;
        newLane = this.closestLane(); // El jugador puede haber cambiado de línea al reproducir
    }

    protected void initPos(){
        this.newLane = this.currentLane = Lane.Middle;
    }

    /* Update is called once per frame */
    void LateUpdate(){
        // Timed states are checked only while running, so their expiry is postponed while paused
        // or stopped.
        if (GameplayData.Playing && !GameplayData.Pause && running) {
            updateSlipStream();
            updateHit();
            updateReductive();
        }
    }

    /// <summary>
    /// Lift and jump move the transform directly. Target speed must be computed before
    /// updateKinematics reads it to choose between accelerating and braking.
    /// </summary>
    void FixedUpdate (){
        if (GameplayData.Playing && !GameplayData.Pause) {
            if(lift){
                updateLift();
            }
            if(jump){
                updateJump();
            }
            if(rotate){
                updateRotationToTarget();
            }
            updateTargetSpeed();
            updateAcceleration();
            updateKinematics();
        }
    }

    protected override void initSpeed(){
        accelFw = GameplayData.AccelPlayerFw;
        accelBw = GameplayData.AccelPlayerBw;
        accelChangeLaneX = 380f;
        accelChangeLaneEndX = 120f;
        rotCoef = 0.01f;
        targetSpeed = GameplayData.SpeedNormalPlayer;
        // Each race starts already moving forward at 15 units per second rather than from rest.
        rb.velocity = new Vector3 (0f, 0f, 15.0f);
    }

    private void updateAcceleration(){
        // Turbo acceleration stops as soon as the turbo enters its ending phase, while its speed
        // bonus in updateTargetSpeed stays until IsTurboEnabled clears.
        if (GameplayData.IsTurboEnabled && !GameplayData.IsTurboEnding) {
            accelFw = accelTurbo;
        }else{
            accelFw = GameplayData.AccelPlayerFw;
        }
    }

    /// <summary>
    /// Outside the Racing state the target is 0. While racing it is normal speed plus each active
    /// modifier plus the combo bonus, then capped. For example, normal 30, turbo +10 and 3 combos
    /// at 2 each gives 46; with max 40 the turbo cap is 50, so 46 stands.
    /// </summary>
    protected override void updateTargetSpeed(){
        if (GameplayData.GameplayState == Gameplay.State.Racing) {
            targetSpeed = GameplayData.SpeedNormalPlayer;

            if (hitOn) {
                targetSpeed += GameplayData.HitSpeedDec;
            }

            if (this.IsChangingLane()) {
                targetSpeed += draftSpeedInc;
            }

            if(GameplayData.IsTurboEnabled){
                targetSpeed += GameplayData.TurboSpeedInc;
            }

            if (reductive == ReductiveBehaviour.Good){
                targetSpeed += reductiveSpeedInc;
            }else if(reductive == ReductiveBehaviour.Evil){
                targetSpeed += reductiveSpeedDec;
            }

            targetSpeed += GameplayData.ComboAmount * GameplayData.ComboSpeedInc;

            // With turbo on, the cap rises by the same TurboSpeedInc, so turbo can exceed the
            // normal maximum.
            float maxSpeed = GameplayData.IsTurboEnabled ?
                                GameplayData.SpeedMaxPlayer + GameplayData.TurboSpeedInc :
                                GameplayData.SpeedMaxPlayer;
            if (targetSpeed > maxSpeed) {
                targetSpeed = maxSpeed;
            }
        }else{
            targetSpeed = 0;
        }
    }

    public void ChangeLaneHandler(object sender, PlayerChangeLaneEventArgs e)
    {
        // Lane input is ignored while climbing a ramp, but not during the jump arc.
        if (running && !lift){
            // Blocks lane changes for 0.1 s after a ramp hit (hitRamp stamps hitRampTime), except
            // in the tutorial.
            if (GameplayData.RaceTime > hitRampTime + 0.1f || GameplayData.TutorialActive) {
                changeLane(e.NewLane);
            }
        }
    }

    /// <summary>
    /// Chooses one of three force modes: grip damping during smoothingPause, acceleration and lane
    /// steering while running, and dead-grip damping otherwise. Each damping step removes velocity
    /// times grip times fixedDeltaTime.
    /// </summary>
    protected override void updateKinematics(){
        Vector3 force = zero;

        if (smoothingPause){
            force.x -= rb.velocity.x * gripPauseX * Time.fixedDeltaTime;
            force.z -= rb.velocity.z * gripPauseZ * Time.fixedDeltaTime;
        }else if(running){
            updateForward(ref force);
            updateLane(ref force);
        }else{
            force.x -= rb.velocity.x * gripDeadX * Time.fixedDeltaTime;
            force.z -= rb.velocity.z * gripDeadZ * Time.fixedDeltaTime;
        }

        // VelocityChange treats force as a direct velocity delta, ignoring mass.
        rb.AddForce(force, ForceMode.VelocityChange);

        // Rotation
        var target = new Vector3 (rb.velocity.x * rotCoef, 0f, 1f);
        rb.MoveRotation(Quaternion.LookRotation (target));
    }

    /// <summary>
    /// Accelerates when at or below target and brakes once 1 unit over it. Between target and
    /// target+1, force.z stays 0, so the speed coasts without oscillating.
    /// </summary>
    protected override void updateForward(ref Vector3 force){
        if(rb.velocity.z <= targetSpeed){
            float multiplierZ = IsChangingLane() ? accelChangeLaneFactorZ : 1;
            force.z = accelFw * multiplierZ * Time.fixedDeltaTime;
        }else if(rb.velocity.z >= targetSpeed + 1f){
            force.z = accelBw * Time.fixedDeltaTime;
        }
    }

    #region Hit

    private void initHit(){
        lastCollisionTime = 0f;
        lastCollisionObj = null;
        lastCollisionOpp = null;
        hitOn = false;
        hitTime = 0.0f;
        hitRampTime = 0.0f;
    }

    /// <summary>
    /// Collisions are ignored entirely during turbo or immunity.
    /// </summary>
    void OnCollisionEnter(Collision col){
        if(!GameplayData.IsTurboEnabled && !GameplayData.IsImmuneEnabled){
            // The same object is ignored until timeIgnoreCollisionRepeated has passed since the
            // last collision; a different object always counts.
            if(GameplayData.RaceTime - lastCollisionTime > timeIgnoreCollisionRepeated
                || col.gameObject != lastCollisionObj){

                lastCollisionTime = GameplayData.RaceTime;
                lastCollisionObj = col.gameObject;
                lastCollisionOpp = lastCollisionObj.GetComponent<Opponent>();

                // Only opponent and ramp layers cause a hit, though every collision still
                // refreshes the de-duplication fields above.
                if(col.gameObject.layer == opponentLayer || col.gameObject.layer == rampLayer){
                    // A contact normal with z below -0.5 points back at the player, so it counts
                    // as a front hit. Otherwise the sign of x picks the side.
                    bool frontHit = col.contacts[0].normal.z < -0.5f;
                    bool leftHit = col.contacts[0].normal.x > 0f;
                    // A near-zero normal x (within ±0.1) gives no usable side. An edge lane pushes
                    // toward the open side, and the middle lane picks randomly, since
                    // Random.Range(0, 2) on ints returns 0 or 1.
                    if(col.contacts[0].normal.x <= 0.1f && col.contacts[0].normal.x >= -0.1f){
                        if(this.currentLane == Lane.Left){
                            leftHit = true;
                        }else if(this.currentLane == Lane.Right){
                            leftHit = false;
                        }else{
                            leftHit = UnityEngine.Random.Range(0, 2) == 0;
                        }
                    }
                    hit(frontHit, leftHit, this.getContactPoint(col.contacts[0].normal), transform, 3000f, 20000f) ;

                    // Ramp hits also force the player back to its current lane and start the 0.1 s
                    // lane lock.
                    if(col.gameObject.layer == rampLayer){
                        hitRamp();
                    }
                }
            }
        }
    }

    private void hitRamp(){
        forceChangeLane(CurrentLane, false);
        hitRampTime = GameplayData.RaceTime;
    }

    /// <summary>
    /// Shots are checked only against turbo, not immunity, and always count as front hits. Clearing
    /// lastCollisionOpp keeps hit() from using a previous opponent's lane.
    /// </summary>
    public void ShotHitPlayerHandler(object sender, ShotHitPlayerEventArgs e){
        if(!GameplayData.IsTurboEnabled){
            if(GameplayData.RaceTime - lastCollisionTime > timeIgnoreCollisionRepeated
                || e.Shot != lastCollisionObj){

                lastCollisionTime = GameplayData.RaceTime;
                lastCollisionObj = e.Shot;
                lastCollisionOpp = null;
                hit(true, false, e.Shot.transform.position, transform, 3000f, 20000f) ;
            }
        }
    }

    /// <summary>
    /// A front hit shakes the camera, starts the hitOn slowdown, knocks the player back and
    /// sideways, and queues a lane change away from the contact side. A side hit moves lanes only
    /// in a Normal static game, from the middle lane, against a known opponent.
    /// </summary>
    private void hit(bool frontHit, bool leftHit, Vector3 contactPoint, Transform myTransform, float magnitudeX, float magnitudeZ){
        EventManager.OnPlayerHit(frontHit, leftHit, contactPoint, myTransform);

        if(frontHit){
            EventManager.OnCameraShake();
            hitOn = true;
            hitTime = GameplayData.RaceTime;

            // A left hit pushes toward negative x and a right hit toward positive x; z is always a
            // backward impulse.
            var multiplierX = leftHit ? -Mathf.Abs(magnitudeX) : Mathf.Abs(magnitudeX);
            var multiplierZ = -Mathf.Abs(magnitudeZ);

            if(!GameplayData.IsTurboEnabled){
                rb.AddForce(multiplierX*right + multiplierZ*fw, ForceMode.Impulse);
            }

            Lane nextLane = this.onNextLane(this.currentLane, leftHit ? InputAction.Right : InputAction.Left);
            StartCoroutine(hitChangeLane(nextLane));
        }else{
            bool staticGame = GameplayData.GameDirection == GameDirection.Static && GameplayData.GameStaticType == GameStaticType.Normal;
            bool middleLane = this.newLane != Lane.Left && this.newLane != Lane.Right;
            bool opponentExists = this.lastCollisionOpp != null;

            if (staticGame &&
                middleLane && opponentExists) {

                if (leftHit) { 
                    // The target is the lane beside the opponent's lane on the side away from the
                    // contact.
                    Lane nextLane = this.onNextLane(this.lastCollisionOpp.CurrentLane, InputAction.Right);
                    this.forceChangeLane(nextLane, movementOutLane: true);
                } else {
                    Lane nextLane = this.onNextLane(this.lastCollisionOpp.CurrentLane, InputAction.Left);
                    this.forceChangeLane(nextLane, movementOutLane: true);
                }
            }
        }

        // Any hit aborts a jump through the forced path, which snaps to the ground without landing
        // effects.
        if(jump){
            endJump(true);
        }
    }

    /// <summary>
    /// Light static games only wait a frame and never change lane. Normal static games wait one
    /// frame, and moving games wait 0.2 s. Both then skip the change if a lane change is already in
    /// progress.
    /// </summary>
    private IEnumerator hitChangeLane(Lane nextLane){
        // Avoid doing two consecutive calls to change lane
        if (GameplayData.GameDirection == GameDirection.Static && GameplayData.GameStaticType == GameStaticType.Light) {
            yield return 0;
        } else if (GameplayData.GameDirection == GameDirection.Static && GameplayData.GameStaticType == GameStaticType.Normal) {
            yield return 0;
            if(nextLane != null && !IsChangingLane()){
                forceChangeLane(nextLane, movementOutLane: false);
            }
        } else {  // Moving game
            yield return new WaitForSeconds(0.2f);
            if(nextLane != null && !IsChangingLane()){
                 forceChangeLane(nextLane, movementOutLane: false);
            }
        }
    }

    /// <summary>
    /// The hit slowdown lasts HitDuration of race time, then the end event fires once.
    /// </summary>
    private void updateHit(){
        if(hitOn && GameplayData.RaceTime > hitTime + GameplayData.HitDuration){
            hitOn = false;
            EventManager.OnPlayerHitEnded();
        }
    }

    /// <summary>
    /// Picks a collider side from the dominant axis of the normal. For example, (0.9, 0, -0.3) is
    /// x-dominant with positive x, so GetLeftPos is used. It returns zero only when both x and z
    /// are 0, as with a purely vertical normal.
    /// </summary>
    private Vector3 getContactPoint(Vector3 contactNormal){
        if(Mathf.Abs((contactNormal).x) > Mathf.Abs((contactNormal).z)){
            if ((contactNormal).x > 0f) {
                return GetLeftPos();
            } else if ((contactNormal).x < 0f) {
                return GetRightPos();
            }
        }else{
            if ((contactNormal).z > 0f) {
                return GetBackPos();
            } else if ((contactNormal).z < 0f) {
                return GetFrontPos();
            }
        }
        return zero;
    }

    #endregion Hit

    #region Slipstream

    /// <summary>
    /// A tutorial already in progress keeps slipstream suppressed across the restart.
    /// </summary>
    private void initSlipStream(){
        lastHitCollider = null;
        lastHitTime = 0f;
        if(!GameplayData.TutorialActive){
            ignoreSlipStream = false;
        }

    }

    private void updateSlipStream(){
        if(updateCount < 1){
            updateCount++;
        }else{
            updateCount = 0;
            if(slipStreamDetected()){
                EventManager.OnAddCombo(1);
            }
        }
    }

    /// <summary>
    /// Each distinct opponent collider ahead awards one combo. Staying behind the same collider
    /// returns false without refreshing lastHitTime, and the memory clears once the ray has missed
    /// for more than 2 s since the last award.
    /// </summary>
    bool slipStreamDetected(){
        if(!ignoreSlipStream && !hitOn){
            RaycastHit hit;

            // Starts 3 units ahead and 0.5 up so the ray begins past the player's own body, and
            // hits only the opponent layer.
            Vector3 from = transform.position + fw * 3f + up * 0.5f;
            LayerMask maskOpponent = 1 << opponentLayer;

            if(Physics.Raycast(from, fw, out hit, GameplayData.DistSlipsteam, maskOpponent)) {
                if(hit.collider != null && lastHitCollider != hit.collider) {
                    lastHitCollider = hit.collider;
                    lastHitTime = GameplayData.RaceTime;
                    EventManager.OnGetItemSlipSteam(hit.transform.GetInstanceID());
                    return true;
                }
            }else if(GameplayData.RaceTime - lastHitTime > 2f){
                lastHitCollider = null;
            }
        }

        return false;
    }

    #endregion Slipstream

    #region Jump Ramp

    void initJumpRamp(){
        lift = false;
        jump = false;
    }

    /// <summary>
    /// A ramp starts the full lift. While racing it also maxes the combo count and enables
    /// immunity, which OnCollisionEnter checks.
    /// </summary>
    public void JumpRampHandler(object sender, EventArgs e){
        startLift(false);

        if(GameplayData.GameplayState == Gameplay.State.Racing){
            EventManager.OnAddCombo(GameplayData.MaxCombos);
            EventManager.OnEnableImmune();
        }

        EventManager.OnRampStart();
    }

    private void startLift(bool isBounce){
        lift = true;
        jump = false;
        angleRot = 0f;

        if(isBounce){
            bounce = true;
            length = bounceLength;
            height = bounceHeight;
        }else{
            bounce = false;
            length = liftLength;
            height = liftHeight;
        }

        // Sideways velocity is removed so the climb goes straight.
        rb.velocity = new Vector3 (0f, rb.velocity.y, rb.velocity.z);

        // The climb rate makes height be reached in the time needed to travel the ramp hypotenuse
        // at current forward speed. For example, length 6 and height 2 give a hypotenuse of about
        // 6.32; at 20 units/s that takes about 0.316 s, so liftSpeedY is about 6.32.
        float hyp = Mathf.Sqrt(Mathf.Pow(length, 2f) + Mathf.Pow(height, 2f));
        float time = hyp / rb.velocity.z;
        liftSpeedY = height/time;
    }

    private void updateLift(){
        transform.Translate(0f, liftSpeedY * Time.fixedDeltaTime, 0f);
        updateRampRotation((bounce ? bounceRot : liftRot));
        // Compares world y with height, so it relies on endJump having put the player back at y =
        // 0.
        if(transform.position.y >= height){
            startJump();
        }
    }

    /// <summary>
    /// Bounce hops keep the shadow visible and raise no jump event.
    /// </summary>
    private void startJump(){
        lift = false;
        jump = true;
        if(!bounce){
            shadow.gameObject.SetActive(false);
            EventManager.OnJumpStart();
        }

        parabDir = zero;
        tParab = 0.8f;
    }

    private void updateJump(){
        parabJump((bounce ? bounceSpeed : jumpSpeed));
        // The pitch factor is -1 + tParab, so the model tips down until tParab passes 1 and tips
        // up after that.
        updateRampRotation(jumpRot + tParab);
        if(transform.position.y <= 0f){
            endJump(false);
        }
    }

    /// <summary>
    /// Velocity along the arc at parameter t is v0·sin(angle)·t − g·t²/2. For a jump, 17.63·t −
    /// 4.9·t², which is about 10.97 at the starting t of 0.8 and turns negative after about t =
    /// 3.6, bringing y back to 0.
    /// </summary>
    private void parabJump(float speedJump){
        parabDir.z = v0z*Mathf.Cos((bounce ? bounceParabAngle : jumpParabAngle))*tParab;
        parabDir.y = v0y*Mathf.Sin((bounce ? bounceParabAngle : jumpParabAngle))*tParab - g*Mathf.Pow(tParab, 2)/2;
        tParab += Time.fixedDeltaTime * speedJump;

        var dir = transform.position;
        // The arc velocity is applied in local space and scaled by fixedDeltaTime into a per-step
        // displacement.
        dir += transform.TransformDirection(parabDir * Time.fixedDeltaTime);
        transform.position = dir;
    }

    /// <summary>
    /// Always grounds the player at y = 0 and raises the jump-end event.
    /// </summary>
    private void endJump(bool forceEnd = false){
        jump = false;
        transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
        // Only a natural landing from a full jump triggers the landing effects. Animal players
        // chain straight into a bounce, whose own end takes the else branch.
        if(!bounce && !forceEnd){
            shadow.gameObject.SetActive(true);
            if(GameplayData.PlayersCategory == GameCategory.Animal){
                startLift(true);
            }
            EventManager.OnPlayerFall();
            EventManager.OnCameraShake();
            EventManager.OnRampEnd();
        }else{
            // Forced ends and bounce ends turn the model back to face forward. For non-Animal
            // categories this only restores the shadow.
            rotateToTarget(20f, Quaternion.LookRotation(fw));
        }
        EventManager.OnJumpEnd();
    }

    private void updateRampRotation(float factor){
        if(GameplayData.PlayersCategory == GameCategory.Animal){
            var dir = new Vector3 (0f, angleRot, 1f);
            modelRoot.transform.localRotation = Quaternion.LookRotation(dir);
            angleRot += Time.fixedDeltaTime * (factor);
            // Bounces never pitch the nose below level, while jumps may dip to -0.3.
            angleRot = bounce ? Mathf.Clamp(angleRot, 0, 1) : Mathf.Clamp(angleRot, -0.3f, 1);
        }
    }

    private void rotateToTarget(float sp, Quaternion target){
        if(GameplayData.PlayersCategory == GameCategory.Animal){
            rotate = true;
            rotationSpeed = sp;
            rotationTarget = target;
        }else{
            shadow.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Each step moves a fraction fixedDeltaTime × rotationSpeed of the way to the target, then
    /// snaps and restores the shadow once within 2°.
    /// </summary>
    private void updateRotationToTarget(){
        if(GameplayData.PlayersCategory == GameCategory.Animal){
            modelRoot.transform.localRotation = Quaternion.Slerp (modelRoot.transform.localRotation, rotationTarget, Time.fixedDeltaTime * rotationSpeed);
            if(Quaternion.Angle(modelRoot.transform.localRotation, rotationTarget) < 2.0f){
                rotate = false;
                modelRoot.transform.localRotation = rotationTarget;
                shadow.gameObject.SetActive(true);
            }
        }else{
            rotate = false;
        }

    }

    #endregion Jump Ramp

    #region Reductive

    /// <summary>
    /// A new pickup replaces any active state and restarts its timer.
    /// </summary>
    public void TakeReductiveHandler(object sender, TakeReductiveEventArgs e){
        if(e.GoodBehaviour){
            startReductiveGood();
        }else{
            startReductiveEvil();
        }
    }

    private void initReductive(){
        reductive = ReductiveBehaviour.Disable;
        reductiveTime = 0.0f;
    }

    private void startReductiveGood(){
        reductive = ReductiveBehaviour.Good;
        reductiveTime = GameplayData.RaceTime;
        EventManager.OnEnableGoodReductive();
    }

    private void startReductiveEvil(){
        reductive = ReductiveBehaviour.Evil;
        reductiveTime = GameplayData.RaceTime;
        EventManager.OnEnableEvilReductive();
    }

    /// <summary>
    /// The effect expires reductiveDuration after it started, and the matching disable event fires.
    /// </summary>
    private void updateReductive(){
        if(reductive != ReductiveBehaviour.Disable && GameplayData.RaceTime - reductiveTime > reductiveDuration){
            if(reductive == ReductiveBehaviour.Good){
                EventManager.OnDisableGoodReductive();
            }else if (reductive == ReductiveBehaviour.Evil){
                EventManager.OnDisableEvilReductive();
            }
            reductive = ReductiveBehaviour.Disable;
        }
    }

    #endregion Reductive
}
