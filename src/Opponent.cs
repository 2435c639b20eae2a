/*
 * Drives an AI road opponent through a race: it reacts to game events, moves between lanes, holds
 * a target speed with per-step velocity-change forces, and explodes when a hit would push it off
 * the road. Awake caches components and layers, and OnEnable subscribes the handlers. The first
 * SpawnOpponent event resets lane, constraints, collision memory, speed and shooting, then sets
 * running. While the race is playing, unpaused and running, FixedUpdate runs shooting,
 * front-danger avoidance, the random lane state machine, the slipstream item, target speed and
 * kinematics, in that order. The random lane state drives avoidance, event lane changes and the
 * blinking indicator lights.
 */
using UnityEngine;

using Parse;

using System;
using System.Collections;
using System.Collections.Generic;

public abstract class Opponent : Character
{
	// ---------------------------------------------------------------
	// Enums
	// ---------------------------------------------------------------
	public enum OpponentBehaviour{
		Normal,
		Slow}

	private enum RandomLaneState{
		None,
		Preparing,
		Moving}

	// ---------------------------------------------------------------
	// Private data
	// ---------------------------------------------------------------
	[HideInInspector]
	public  OpponentBehaviour	behaviour				= OpponentBehaviour.Normal;

	/// <summary>
	/// First child tagged Shot, sent with each OnOpponentShot event; null when no such child
	/// exists.
	/// </summary>
	private Transform			shotParticleParent;

	private int					playerLayer;
	private int					opponentLayer;
	private int					rampLayer;

	/// <summary>
	/// Random lane changes go from None to Preparing, wait prepareRandomLaneT seconds of race time,
	/// then go to Moving until the lane change ends.
	/// </summary>
	private RandomLaneState		randomLaneState;
	private Lane				nextRandomLane;
	private float				prepareRandomLaneT		= 1.2f;
	private float				randomLaneT;

	/// <summary>
	/// Event lane changes are accepted only when this opponent is between these distances ahead of
	/// the player in z, with both ends excluded; InitializeOpponent replaces both bounds.
	/// </summary>
	private float				minDistRandomLane		= 80;
	private float				maxDistRandomLane		= 160;

	private ItemSlipsteam		itemSlipsteam;

	private bool				canShoot;
	private float				lastShotTime;
	/// <summary>
	/// A shot needs more than this many seconds of race time since lastShotTime; a slipstream sets
	/// lastShotTime into the future by delayShotsSlipsteam.
	/// </summary>
	private float				timeBetweenShots		= 2;
	private float				delayShotsSlipsteam		= 1;
	private float				hitForcePlayerBack;

	private GameObject			lightIndicatorLeft;
	private GameObject			lightIndicatorRight;
	private Indicator			flashingIndicator;
	/// <summary>
	/// Race time of the last indicator switch, used to blink every 0.25 seconds.
	/// </summary>
	private float				indicatorTime;

	/// <summary>
	/// Seconds gathered since the last front-danger check; set back to zero every timeToUpdate (0.4
	/// s).
	/// </summary>
	private float				time;
	private Vector3 			fw = Vector3.forward;
	private Vector3 			bw = Vector3.back;
	private Vector3 			zero = Vector3.zero;
	private Vector3 			right = Vector3.right;
	private Vector3 			left = Vector3.left;
	private float				timeToUpdate = 0.4f;

	// ---------------------------------------------------------------
	// MonoBehaviour
	// ---------------------------------------------------------------
	private void Awake()
	{
		shadow				= getShadow();
		shotParticleParent	= findShotParticleParent();

		myCollider			= GetComponent<BoxCollider>();
		rb					= GetComponent<Rigidbody>();
		rb.useGravity		= false;

		playerLayer			= LayerMask.NameToLayer("Player");
		opponentLayer		= LayerMask.NameToLayer("Opponent");
		rampLayer			= LayerMask.NameToLayer("Ramp");
		itemSlipsteam		= transform.GetComponentInChildren<ItemSlipsteam>();	
		// Static mode never looks up the indicator lights, and FixedUpdate skips updateIndicators
		// there too.
		if (GameplayData.GameDirection != GameDirection.Static)
			initIndicators();
		// Do not change substract or add player
		if (GameplayData.GameDirection == GameDirection.Forward)
			hitForcePlayerBack = 1000;
		else
			hitForcePlayerBack = 3000;

		time	= 0;
	}

	private Transform findShotParticleParent()
	{
		// The search includes inactive children and the object itself.
		foreach (Transform child in transform.GetComponentsInChildren<Transform>(true))
			if (child.tag == "Shot")
				return child;

		return null;
	}

	private void OnEnable()
	{
		// deadExplosion turns the collider off, so enabling the object turns collisions back on.
		myCollider.enabled	= true;

		// Each subscription here has a matching removal in OnDisable; a handler added in one place
		// must be added in the other.
		EventManager.SpawnOpponent				+= StartRunningHandler;
		EventManager.EndRace					+= EndRunningHandler;
		EventManager.OpponentRandomChangeLane	+= opponentRandomChangeLaneHandler;	
		EventManager.Pause						+= PauseHandler;
		EventManager.Resume						+= ResumeHandler;
		EventManager.GetItemSlipSteam			+= getItemSlipsteamHandler;				
		EventManager.PlayerHit					+= playerHitHandler;	
		EventManager.PlayerHitEnded				+= playerHitEndedHandler;	
		EventManager.EnableTurbo				+= enableTurboHandler;	
		EventManager.DisableTurbo				+= disableTurboHandler;	
		EventManager.EnableSlipSteam			+= enableSlipSteamHandler;	
		EventManager.InitializeOpponent			+= initializeOpponent;	
		EventManager.PrepareBoss				+= prepareBossHandler;
	}

	private void OnDisable()
	{
		EventManager.SpawnOpponent				-= StartRunningHandler;
		EventManager.EndRace					-= EndRunningHandler;
		EventManager.OpponentRandomChangeLane	-= opponentRandomChangeLaneHandler;	
		EventManager.Pause						-= PauseHandler;
		EventManager.Resume						-= ResumeHandler;
		EventManager.GetItemSlipSteam			-= getItemSlipsteamHandler;		
		EventManager.PlayerHit					-= playerHitHandler;	
		EventManager.PlayerHitEnded				-= playerHitEndedHandler;	
		EventManager.EnableTurbo				-= enableTurboHandler;	
		EventManager.DisableTurbo				-= disableTurboHandler;	
		EventManager.EnableSlipSteam			-= enableSlipSteamHandler;	
		EventManager.InitializeOpponent			-= initializeOpponent;	
		EventManager.PrepareBoss				-= prepareBossHandler;	
	}
	// ---------------------------------------------------------
	// Game handler
	// ---------------------------------------------------------
	override public void StartRunningHandler(object sender, EventArgs e)
	{
		// Unsubscribes at once so later SpawnOpponent events do not reset this opponent; OnEnable
		// subscribes it again.
		EventManager.SpawnOpponent -= StartRunningHandler;
		SpawnOpponentEventArgs args = e as SpawnOpponentEventArgs;
        // Without spawn arguments the opponent starts in the middle lane.
        if (args != null)
			newLane = currentLane = args.LaneIni;
		else
			newLane = currentLane = Lane.Middle;

		rb.isKinematic			= false;
		// Forward and backward races freeze rotation and height so the body moves on x and z;
		// static mode also freezes x and z, which keeps the body in place.
		if (GameplayData.GameDirection == GameDirection.Forward)
			rb.constraints		= RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY |RigidbodyConstraints.FreezeRotationY;
		else if (GameplayData.GameDirection == GameDirection.Backward)
			rb.constraints		= RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY |RigidbodyConstraints.FreezeRotationY;
		else if (GameplayData.GameDirection == GameDirection.Static)
			rb.constraints		= RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
		randomLaneState		= RandomLaneState.None;

		itemSlipsteam.StartItem();

		// Collision memory, speed and shots are reset before running is set, so the first active
		// FixedUpdate sees fresh values.
		initHit();
		initSpeed();
		initShots();

		smoothingPause		= false;
		running				= true;
	}

	override public void EndRunningHandler(object sender, EventArgs e)
	{
		EndRunning();
	}

	public void EndRunning()
	{
		running				= false;
	}

	private void initializeOpponent(object sender, InitializeOpponentEventArgs e)
	{
		minDistRandomLane	= e.DistMin;
		maxDistRandomLane	= e.DistMax;
	}
	// ---------------------------------------------------------------
	// Virtual functions
	// ---------------------------------------------------------------
	private void FixedUpdate()
	{
		// Indicators update outside this check, so the lights follow the random lane state even
		// when this opponent is not running.
		if (GameplayData.Playing && !GameplayData.Pause && running)
		{
			updateShots();
			updateAvoidFrontHit();
			updateRandomLane();			
			updateItemSlipsteam();
			updateTargetSpeed();
			updateKinematics();
		}
		if (GameplayData.GameDirection != GameDirection.Static)
			updateIndicators();
	}
	// ---------------------------------------------------------------
	// Shot
	// ---------------------------------------------------------------
	private void initShots()
	{
		// Random.Range(0,10) returns 0 to 9, so half of opponents can shoot; none can while turbo
		// is on.
		canShoot			= GameplayData.IsTurboEnabled ? false : UnityEngine.Random.Range(0,10) < 5;
		// Backdates the last shot by 1.5 s (3*2/4), so the first shot can come 0.5 s after the
		// start, not 2 s.
		lastShotTime		= GameplayData.RaceTime - 3*timeBetweenShots/4;
	}
	// ---------------------------------------------------------------
	// Speed
	// ---------------------------------------------------------------
	override protected void initSpeed()
	{
		accelFw				= GameplayData.AccelOpponentFw;
		accelBw				= GameplayData.AccelOpponentBw;

		accelChangeLaneX	= 200;
		accelChangeLaneEndX	= 50;
		rotCoef				= 0.005f;

		// Slow behaviour uses the slow traffic speed; backward races negate it, so targetSpeed is
		// negative there.
		targetSpeed			= behaviour == OpponentBehaviour.Normal ? GameplayData.SpeedIniTraffic : GameplayData.SpeedIniSlowTraffic;
		if (GameplayData.GameDirection == GameDirection.Backward)
		{
			targetSpeed = -targetSpeed;
			// Backward opponents start already moving toward -z at their speed; forward ones start
			// at rest and accelerate.
			rb.velocity		= new Vector3(0, 0, behaviour == OpponentBehaviour.Normal ? -GameplayData.SpeedIniTraffic : -GameplayData.SpeedIniSlowTraffic);
		}
		else
			rb.velocity		= zero;
	}

	override protected void updateTargetSpeed()
	{
		// Recomputed each step from behaviour and direction, so the draftSpeedInc bonus for lane
		// changes never adds up across steps.
		targetSpeed			= behaviour == OpponentBehaviour.Normal ? GameplayData.SpeedIniTraffic : GameplayData.SpeedIniSlowTraffic;
		if (GameplayData.GameDirection == GameDirection.Backward)
			targetSpeed = -targetSpeed;
		
		if (IsChangingLane())
			targetSpeed		+= draftSpeedInc;
	}
	// ---------------------------------------------------------------
	// Kinematics
	// ---------------------------------------------------------------
	override protected void updateKinematics()
	{
		Vector3 force		= zero;
		// While pause smoothing is on, x and z velocity are damped in proportion to themselves,
		// with no drive toward speed or lane.
		if (smoothingPause)
		{
			force.x			-=  rb.velocity.x * gripPauseX * Time.fixedDeltaTime;
			force.z			-=  rb.velocity.z * gripPauseZ * Time.fixedDeltaTime;
		}
		else
		{
			updateForward(ref force);
			updateLane(ref force);
		}

		// VelocityChange changes velocity directly, whatever the mass; the step values already
		// include fixedDeltaTime.
		rb.AddForce(force, ForceMode.VelocityChange);

		// The body turns toward its sideways drift: with rotCoef 0.005, an x velocity of 10 gives
		// a look direction of (0.05, 0, 1), a slight yaw; backward races flip the sign.
		Vector3 dirLook		= new Vector3(rb.velocity.x * rotCoef * (GameplayData.GameDirection == GameDirection.Backward ? -1 : 1),0,1);
		rb.MoveRotation(Quaternion.LookRotation(dirLook));
	}

	override protected void updateForward(ref Vector3 force)
	{
		if (GameplayData.GameDirection == GameDirection.Forward)
		{
			// At or below target speed it accelerates, scaled by accelChangeLaneFactorZ while
			// changing lane; at one unit or more above target it applies accelBw; between the two
			// no force is added.
			if (rb.velocity.z <= targetSpeed)
			{
				float coef = IsChangingLane() ? accelChangeLaneFactorZ : 1;
				force.z		=  accelFw * coef * Time.fixedDeltaTime;
			}
			else if (rb.velocity.z >= targetSpeed + 1)
				force.z		=  accelBw * Time.fixedDeltaTime;
		}
		else if (GameplayData.GameDirection == GameDirection.Backward)
		{
			// targetSpeed is negative here, so the tests are mirrored: a velocity at or above
			// target is too slow toward -z, and at or below target minus one is too fast.
			if (rb.velocity.z >= targetSpeed)
			{
				float coef = IsChangingLane() ? accelChangeLaneFactorZ : 1;
				if (rb.velocity.z >= 0) // CONTROL PARA SALVAR CHOQUE ATRAS (VIENE Y GOLPEA)
					force.z		=  GameplayData.SuperAccelOpponentFw * coef * Time.fixedDeltaTime;
				else
					force.z		=  accelFw * coef * Time.fixedDeltaTime;
			}
			else if (rb.velocity.z <= targetSpeed - 1)
				force.z		=  accelBw * Time.fixedDeltaTime;
		}
	}
	// ---------------------------------------------------------------
	// Dead
	// ---------------------------------------------------------------
	IEnumerator deadExplosion(float explosionForce, Vector3 explosionPosition,  float explosionRadius, float upwardsModifier, float forwardForce)
	{		
		// Constraints are cleared so the explosion can lift and spin the body; the forces are
		// applied a frame later, after the yield.
		rb.constraints		= RigidbodyConstraints.None;
        yield return 0;

		rb.AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.VelocityChange);		
		rb.AddForce(fw * forwardForce, ForceMode.VelocityChange);
		// Turning off the collider and ending the run stops all further hits and driving for this
		// body.
		myCollider.enabled	 = false;
		EndRunning();
	}
	// ---------------------------------------------------------------
	// Shots
	// ---------------------------------------------------------------
	private void updateShots()
	{
		// Shots also need shots enabled and a positive combo amount; the event gets the shot
		// particle parent, which may be null.
		if (GameplayData.Shots == GameShots.Enable && canShoot && GameplayData.ComboAmount > 0 &&
			GameplayData.RaceTime - lastShotTime > timeBetweenShots)
		{
			lastShotTime	= GameplayData.RaceTime;
			EventManager.OnOpponentShot(shotParticleParent);
		}
	}

	private void enableSlipSteamHandler(object sender, EventArgs e)
	{
		// With delayShotsSlipsteam 1 and timeBetweenShots 2, the next shot comes at least 3 s
		// after the slipstream starts.
		lastShotTime		= GameplayData.RaceTime + delayShotsSlipsteam;
	}

	// Random change lane
	private void opponentRandomChangeLaneHandler(object sender, OpponentRandomChangeLaneEventArgs e)
	{
		// All subscribed opponents share these event arguments; the first one that qualifies sets
		// Done, so later handlers skip it. Slow opponents and ones already changing lane never
		// take the request.
		if (!e.Done && !IsChangingLane() && e.NewLane != currentLane && behaviour != OpponentBehaviour.Slow)
			if (transform.position.z - GameplayData.Player.transform.position.z > minDistRandomLane)
				if (transform.position.z - GameplayData.Player.transform.position.z < maxDistRandomLane)
				{
					// Outside forward races the request is marked done and no change starts.
					if (GameplayData.GameDirection == GameDirection.Forward)
						startRandomLane(e.NewLane);
					e.Done	= true;
				}
	}

	private void startRandomLane(Lane targetLane, bool force=false)
	{
		// Preparing starts the indicator and the prepareRandomLaneT wait; force skips the wait and
		// moves at once.
		randomLaneState		= RandomLaneState.Preparing;
		randomLaneT			= GameplayData.RaceTime;
		nextRandomLane		= targetLane;
		if (force)
			goToRandomLane();
	}

	private void goToRandomLane()
	{
		randomLaneState		= RandomLaneState.Moving;
		changeLane(nextRandomLane);
	}

	private void updateRandomLane()
	{
		if (randomLaneState == RandomLaneState.Preparing)
		{
			// After more than 1.2 s of race time in Preparing, the lane change itself starts.
			if (GameplayData.RaceTime - randomLaneT > prepareRandomLaneT)
				goToRandomLane();
		}
		else if (randomLaneState == RandomLaneState.Moving)
			if (!IsChangingLane())
				randomLaneState	= RandomLaneState.None;		
	}

	protected bool isChangingToRandomLane()
	{
		// True in both Preparing and Moving; this blocks front-danger checks and keeps the
		// indicators on.
		return randomLaneState != RandomLaneState.None;
	}

	protected bool isRandomChangeToLeft()
	{
		// The side comes from lane Pos values; an equal Pos counts as neither left nor right.
		return isChangingToRandomLane() && nextRandomLane.Pos < currentLane.Pos;
	}

	protected bool isRandomChangeToRight()
	{
		return isChangingToRandomLane() && nextRandomLane.Pos > currentLane.Pos;
	}
	// ---------------------------------------------------------------
	// Avoid front hit
	// ---------------------------------------------------------------
	private void updateAvoidFrontHit()
	{
		// Skipped while any random change is pending or moving, and in static mode.
		if (isChangingToRandomLane() || GameplayData.GameDirection == GameDirection.Static)
			return;

		time = time + Time.fixedDeltaTime;
		// Checks run every timeToUpdate (0.4 s) of fixed time, not on every step.
		if (time >= timeToUpdate)
		{
			time = 0;
			float dist = dangerAhead();
			// Which side is tried first is a coin flip, and the other side is tried if the first
			// is blocked. Under 30 units away the change skips the 1.2 s preparation.
			if (dist > 0)
			{
				if (UnityEngine.Random.Range(0,2) == 0)
				{
					if (!dangerRight())
						startRandomLane(onNextLane(currentLane, InputAction.Right), dist < 30);
					else if (!dangerLeft())
						startRandomLane(onNextLane(currentLane, InputAction.Left), dist < 30);
				}
				else
				{
					if (!dangerLeft())
						startRandomLane(onNextLane(currentLane, InputAction.Left), dist < 30);
					else if (!dangerRight())
						startRandomLane(onNextLane(currentLane, InputAction.Right), dist < 30);
				}
			}
		}
	}

	private float dangerAhead()
	{ 
		// The ray starts at the front face of the collider, in the direction of travel, at height
		// 0.3, and reaches 40 units; -1 means no danger.
		Vector3 bounds		= transform.position + myCollider.center;
		bounds.y			= 0.3f;
		bounds.z			+= GameplayData.GameDirection == GameDirection.Forward ? myCollider.size.z/2 : -myCollider.size.z/2;

		LayerMask layerMask	= 1 << opponentLayer | 1 << rampLayer;
		RaycastHit hit;
		if (Physics.Raycast(bounds, GameplayData.GameDirection == GameDirection.Forward ? fw : bw, out hit, 40, layerMask))
			if (hit.transform.gameObject.layer == rampLayer || hit.transform.GetComponent<Opponent>().behaviour == OpponentBehaviour.Slow)			
				return hit.distance;

		return -1;	
	}

	private bool dangerRight()
	{ 
		Vector3 bounds		= transform.position + myCollider.center;
		// A 3.5-unit ray from the collider's right face; any opponent or ramp there blocks a move
		// to the right.
		bounds.x			+= myCollider.size.x/2;

		LayerMask layerMask	= 1 << opponentLayer | 1 << rampLayer ;
		return Physics.Raycast(bounds, right, 3.5f, layerMask);
	}

	private bool dangerLeft()
	{ 
		Vector3 bounds		= transform.position + myCollider.center;
		// Same as dangerRight, cast from the left face.
		bounds.x			-= myCollider.size.x/2;

		LayerMask layerMask	= 1 << opponentLayer | 1 << rampLayer ;
		return Physics.Raycast(bounds, left, 3.5f,  layerMask);
	}


	// Slipsteam
	private void getItemSlipsteamHandler(object sender, GetItemSlipSteamEventArgs e)
	{
		// Only the opponent whose transform instance ID matches the event takes the item.
		if (e.EnemyID == transform.GetInstanceID())
    		itemSlipsteam.GetItem();
	}

	private void updateItemSlipsteam()
	{
		itemSlipsteam.UpdateItem();
	}

	private void playerHitHandler(object sender, PlayerHitEventArgs e)
	{
		// Only front hits change the item material; playerHitEndedHandler restores it.
		if (e.FrontHit)
			itemSlipsteam.UpdateMaterial(false);	
	}

	private void playerHitEndedHandler(object sender, EventArgs e)	
	{
		itemSlipsteam.UpdateMaterial(true);
	}

	private void enableTurboHandler(object sender, EventArgs e)
	{
		itemSlipsteam.DisableObj();
		// disableTurboHandler shows the item again but does not restore canShoot, which only
		// initShots sets.
		canShoot				= false; 
	}

	private void disableTurboHandler(object sender, EventArgs e)	
	{
		itemSlipsteam.EnableObj();
		itemSlipsteam.UpdateMaterial(true);
	}
	// ---------------------------------------------------------------
	// Collision
	// ---------------------------------------------------------------
	private void initHit()
	{
		// Race time 0 and no object mean the first collision after spawn never counts as a repeat.
		lastCollisionTime	= 0;
		lastCollisionObj	= null;
	}

	private void OnCollisionEnter(Collision col)
	{
		bool otherIsPlayer	= col.gameObject.layer == playerLayer;
		bool otherIsOpponent= col.gameObject.layer == opponentLayer;
		if (otherIsPlayer || otherIsOpponent)
		{
			// A collision counts unless it repeats the same object within
			// timeIgnoreCollisionRepeated seconds of race time.
			if (GameplayData.RaceTime - lastCollisionTime > timeIgnoreCollisionRepeated || col.gameObject != lastCollisionObj)
			{
				lastCollisionTime	= GameplayData.RaceTime;
				lastCollisionObj	= col.gameObject;

				// side goes to hit as leftHit: a normal with positive x counts as a left hit; a
				// back hit needs the normal more than half toward +z.
				bool side			= col.contacts[0].normal.x > 0;
				bool backside		= col.contacts[0].normal.z > 0.5f;

				// For a nearly head-on normal (|x| <= 0.1) the lane picks the side: left lane
				// gives true, right lane false, middle lane a coin flip.
				if (col.contacts[0].normal.x >= -0.1f && col.contacts[0].normal.x <= 0.1f) // both sides
				{
					if (currentLane == Lane.Left)
						side		= true;
					else if (currentLane == Lane.Right)
						side		= false;
					else
						side		= UnityEngine.Random.Range(0,2) == 0;
				}
				hit(side, backside, otherIsPlayer, getContactPoint(col.contacts[0].normal), transform);
			}
		}		
	}

	private void OnCollisionStay(Collision col)
	{
		bool otherIsPlayer	= col.gameObject.layer == playerLayer;
		// Any contact still touching more than ten times timeIgnoreCollisionRepeated after the
		// last counted collision blows this opponent up, whatever the other object's layer.
		if (GameplayData.RaceTime - lastCollisionTime > timeIgnoreCollisionRepeated*10)	// Check hit with anothers (can't remove collider)
		{
			EventManager.OnOpponentExplosion(transform, otherIsPlayer);
			StartCoroutine(deadExplosion(30, rb.position + transform.forward, 5, 1, 60));
		}
	}

	private void hit(bool leftHit, bool backHit, bool otherIsPlayer, Vector3 contactPoint, Transform myTransform)
	{		
		// Explodes instead of being pushed when turbo or immunity is on, when in the left lane and
		// not hit on the left, when in the right lane and hit on the left, or in light static
		// mode.
		if (GameplayData.IsTurboEnabled || 
			GameplayData.IsImmuneEnabled ||
			( (currentLane == Lane.Left && !leftHit) || (currentLane == Lane.Right && leftHit) || 
			  (GameplayData.GameDirection == GameDirection.Static && GameplayData.GameStaticType == GameStaticType.Light) ))
		{
			// The blast origin is one unit ahead and moved to the hit side (a random side for back
			// hits), so the blast pushes the body away from that side.
			Vector3 explosionPosition	= rb.position + transform.forward;
			if (backHit)
				explosionPosition	+= UnityEngine.Random.Range(0, 2) == 0 ? transform.right : -transform.right;
			else if (leftHit)
				explosionPosition	-= transform.right;
			else
				explosionPosition	+= transform.right;
		
			EventManager.OnOpponentExplosion(myTransform, otherIsPlayer);
			StartCoroutine(deadExplosion(30, explosionPosition, 5, 1, 60));
		}
		else if (backHit)
		{			
			EventManager.OnOpponentHit(backHit, contactPoint, myTransform);
			hitBack(leftHit, otherIsPlayer);
		}
		else
		{	
			EventManager.OnOpponentHit(backHit, contactPoint, myTransform);
			hitSide(leftHit);
		}		
	}

	private void hitBack(bool leftHit, bool otherIsPlayer)
	{		
		// Back hit impulse: 1000 sideways (toward +x on a left hit), plus 1000 forward, or
		// hitForcePlayerBack when the other body is the player.
		float hitLeft		= leftHit ? 1000 : -1000;
		float hitPlayer		= otherIsPlayer ? hitForcePlayerBack : 1000;
		rb.AddForce(hitLeft * right + hitPlayer * fw, ForceMode.Impulse);
	}

	private void hitSide(bool leftHit)
	{
		// A side hit pushes twice as hard sideways as a back hit and 1000 backward, then moves one
		// lane away from the hit side when such a lane exists.
		float hitLeft		= leftHit ? 2000 : -2000;
		float hitPlayer		= -1000;
		rb.AddForce(hitLeft * right + hitPlayer * fw, ForceMode.Impulse);

		Lane nextLane = onNextLane(currentLane, leftHit ? InputAction.Right : InputAction.Left);
		if (nextLane != null)
			changeLane(nextLane);
	}

	private Vector3 getContactPoint(Vector3 contactNormal)
	{
		// The larger axis of the normal picks the contact side; a normal whose x and z are both
		// zero returns Vector3.zero.
		if (Mathf.Abs(contactNormal.x) > Mathf.Abs(contactNormal.z))
		{
			if (contactNormal.x > 0)
				return GetLeftPos();
			else if (contactNormal.x < 0)
				return GetRightPos();
		}
		else
		{
			if (contactNormal.z > 0)
				return GetBackPos();
			else if (contactNormal.z < 0)
				return GetFrontPos();
		}

		return zero;
	}	

	// ---------------------------------------------------------------
	// If the boss is preparing, then I die!
	// ---------------------------------------------------------------
	private void prepareBossHandler(object sender, EventArgs e)
	{	
		// Every enabled opponent explodes when a boss is prepared, and the event says the player
		// did not cause it.
		EventManager.OnOpponentExplosion(transform,false);
		StartCoroutine(deadExplosion(30, rb.position + transform.forward, 5, 1, 60));		
	}
	// ---------------------------------------------------------------
	// Indicator lights
	// ---------------------------------------------------------------
	private enum Indicator{
		None,
		Left,
		Right}

	private void initIndicators()
	{
		findIndicators();
		disableIndicator(Indicator.Left);
		disableIndicator(Indicator.Right);
	}

	private void findIndicators()
	{
		// Stops searching once both tagged lights are found.
		foreach (Transform child in transform.GetComponentsInChildren<Transform>(true))
		{
			if (child.tag == "IndicatorLeft")
				lightIndicatorLeft	= child.gameObject;
			else if (child.tag == "IndicatorRight")
				lightIndicatorRight = child.gameObject;

			if (lightIndicatorLeft != null && lightIndicatorRight != null)
				break;				
		}
	}

	private void enableIndicator()
	{
		// Lights only the side of the pending change; with no side, flashingIndicator stays None
		// and the next update tries again.
		if (isRandomChangeToLeft())
		{
			disableIndicator(Indicator.Right);
			enableIndicator(Indicator.Left);
		}			
		else if (isRandomChangeToRight())
		{
			disableIndicator(Indicator.Left);
			enableIndicator(Indicator.Right);
		}
	}

	private void enableIndicator(Indicator indicator)
	{
		GameObject light	= indicator == Indicator.Left ? lightIndicatorLeft : lightIndicatorRight;
		light.SetActive(true);
		flashingIndicator	= indicator;
		indicatorTime		= GameplayData.RaceTime;
	}
	
	private void disableIndicator(Indicator indicator)
	{
		GameObject light	= indicator == Indicator.Left ? lightIndicatorLeft : lightIndicatorRight;
		light.SetActive(false);		
		// Setting flashingIndicator back to None lets updateIndicators pick a side again on the
		// next random change.
		flashingIndicator	= Indicator.None;	
	}

	private void flashIndicator(Indicator indicator)
	{
		GameObject light	= indicator == Indicator.Left ? lightIndicatorLeft : lightIndicatorRight;
		// Toggles the light and restarts the timer, so each on or off phase lasts just over 0.25
		// s.
		light.SetActive(!light.activeSelf);
		indicatorTime		= GameplayData.RaceTime;
	}

	private void updateIndicators()
	{
		// The light blinks while a random change is pending or moving; when it ends, the lit side
		// is switched off.
		if (isChangingToRandomLane())
		{
			if (flashingIndicator == Indicator.None)
				enableIndicator();
			else if (GameplayData.RaceTime - indicatorTime > 0.25f)
				flashIndicator(flashingIndicator);
		}
		else if (flashingIndicator != Indicator.None)
			disableIndicator(flashingIndicator);			
	}
}
