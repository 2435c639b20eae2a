using UnityEngine;

public abstract class Character : MonoBehaviour
{
	#region Components
	protected Rigidbody rb;
	protected BoxCollider myCollider;
	protected Transform modelRoot;
	protected Transform shadow;
	#endregion

	#region State
	protected bool running = false;
	protected bool smoothingPause = false;
	private Vector3 pauseVelocity;

	protected Lane currentLane = Lane.Middle;
	protected Lane newLane = Lane.Middle;
	#endregion

	#region Kinematics
	protected float accelFw;
	protected float accelBw;
	protected float accelChangeLaneX;
	protected float accelChangeLaneEndX;
	protected float accelChangeLaneFactorZ = 0.5f;

	protected float gripPauseX = 5f;
	protected float gripPauseZ = 5f;
	protected float gripDeadX = 2f;
	protected float gripDeadZ = 2f;

	protected float rotCoef;
	protected float targetSpeed;
	protected float draftSpeedInc = 2f;
	#endregion

	#region Collisions
	protected float lastCollisionTime;
	protected GameObject lastCollisionObj;
	protected float timeIgnoreCollisionRepeated = 0.5f;
	#endregion

	#region Handlers
	public abstract void StartRunningHandler(object sender, System.EventArgs e);

	public abstract void EndRunningHandler(object sender, System.EventArgs e);

	// A smooth pause brakes the character through its grip; a hard one stops it where it is until the resume.
	public virtual void PauseHandler(object sender, PauseEventArgs e)
	{
		smoothingPause = e.SmoothPause;
		if (!e.SmoothPause)
		{
			pauseVelocity = rb.velocity;
			rb.velocity = Vector3.zero;
		}
	}

	public virtual void ResumeHandler(object sender, System.EventArgs e)
	{
		if (!smoothingPause)
		{
			rb.velocity = pauseVelocity;
		}
		smoothingPause = false;
	}
	#endregion

	#region Movement
	protected abstract void initSpeed();

	protected abstract void updateTargetSpeed();

	protected abstract void updateKinematics();

	protected abstract void updateForward(ref Vector3 force);

	// Pushes along x toward the target lane, with the full lateral acceleration while changing lane and the
	// softer one to hold the lane; the lane is reached once the character stands on it.
	protected void updateLane(ref Vector3 force)
	{
		float dx = newLane.Pos - transform.position.x;
		if (IsChangingLane() && Mathf.Abs(dx) < 0.1f)
		{
			currentLane = newLane;
		}
		float accel = (IsChangingLane() ? accelChangeLaneX : accelChangeLaneEndX) * Time.fixedDeltaTime;
		force.x = Mathf.Clamp(dx * 5f - rb.velocity.x, -accel, accel);
	}
	#endregion

	#region Lanes
	public Lane CurrentLane {
		get {
			return currentLane;
		}
	}

	// The lane the character is moving to, or the one it stands on.
	public Lane NewLane {
		get {
			return newLane;
		}
	}

	public bool IsChangingLane()
	{
		return newLane != currentLane;
	}

	protected void changeLane(Lane lane)
	{
		if (lane != null)
		{
			newLane = lane;
		}
	}

	protected void forceChangeLane(Lane lane, bool movementOutLane)
	{
		if (lane != null)
		{
			newLane = lane;
		}
	}

	protected Lane closestLane()
	{
		float x = transform.position.x;
		Lane closest = Lane.Middle;
		if (Mathf.Abs(x - Lane.Left.Pos) < Mathf.Abs(x - closest.Pos))
		{
			closest = Lane.Left;
		}
		if (Mathf.Abs(x - Lane.Right.Pos) < Mathf.Abs(x - closest.Pos))
		{
			closest = Lane.Right;
		}
		return closest;
	}

	protected Lane onNextLane(Lane lane, InputAction action)
	{
		NextLaneEventArgs e = EventManager.OnNextLane(lane, action);
		return e != null ? e.NewLane : null;
	}
	#endregion

	#region Bounds
	protected Transform getShadow()
	{
		return transform.Find("Shadow");
	}

	public Vector3 GetFrontPos()
	{
		return transform.position + myCollider.center + new Vector3(0f, 0f, myCollider.size.z / 2f);
	}

	public Vector3 GetBackPos()
	{
		return transform.position + myCollider.center - new Vector3(0f, 0f, myCollider.size.z / 2f);
	}

	public Vector3 GetLeftPos()
	{
		return transform.position + myCollider.center - new Vector3(myCollider.size.x / 2f, 0f, 0f);
	}

	public Vector3 GetRightPos()
	{
		return transform.position + myCollider.center + new Vector3(myCollider.size.x / 2f, 0f, 0f);
	}
	#endregion
}
