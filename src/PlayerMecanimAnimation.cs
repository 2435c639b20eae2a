/*
 * Drives a Mecanim Animator through bool parameters, keeping at most one of this class's
 * conditions true at a time. Each state hook stops slow motion, clears the bool named in
 * lastCondition, sets its own bool and records it, so the controller's transitions pick the state.
 * Slow motion and pause act on the Animator's overall speed, not on one state. The hooks do not
 * check what is playing; only disableHit checks lastCondition, to avoid undoing a later change.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Player Mecanim animations
/// </summary>
public class PlayerMecanimAnimation : PlayerAnimation
{
	public Animator anim;
	
	private const string runCondition = "run";
	private const string slipSteamCondition = "slipSteam";
	private const string hitCondition = "hit";
	private const string turboCondition = "turbo";
	private const string timeOutCondition = "timeOut";
	private const string deadCondition = "dead";
	private const string jumpCondition = "jump";
	/// <summary>
	/// Name of the bool currently set true, or empty when none is set. resetCondition relies on
	/// this to clear it.
	/// </summary>
	private string lastCondition = string.Empty;
	private Coroutine coroutine;
	private float resumeSpeed = 1;

	private void setLastCondition (string condition)
	{
		this.lastCondition = condition;
	}

	private void resetCondition ()
	{
		// Empty means no bool has been set yet, as before the first run call, so there is nothing
		// to clear.
		if (this.lastCondition != string.Empty) {
			anim.SetBool (this.lastCondition, false);
			this.lastCondition = string.Empty;
		}
	}

	private IEnumerator slowMotion (float iniSpeed, float endSpeed, float deltaSpeed)
	{
		this.anim.speed = iniSpeed;
		while (this.anim.speed > endSpeed) {
			this.anim.speed -= deltaSpeed;
			yield return 0;
		} 
	}

	private void resetSlowMotion ()
	{
		if (this.coroutine != null) {
			StopCoroutine (this.coroutine);
			this.coroutine = null;
			// Restores full Animator speed, since slow motion changes playback of the whole
			// Animator, not one clip.
			this.anim.speed = 1;
		}
	}

	#region implemented abstract members of PlayerAnimation

	protected override void run (bool fade)
	{
		if (anim != null) {
			this.resetSlowMotion ();
			this.resetCondition ();
			anim.SetBool (runCondition, true);
			this.setLastCondition (runCondition);
		}
	}

	protected override void enableSlipSteam ()
	{
		if (anim != null) {
			this.resetSlowMotion ();
			this.resetCondition ();
			anim.SetBool (slipSteamCondition, true);
			this.setLastCondition (slipSteamCondition);
		}
	}

	protected override void disableSlipSteam ()
	{
		if (anim != null && GameplayData.GameplayState == Gameplay.State.Racing) {
			this.resetSlowMotion ();
			this.resetCondition ();
			anim.SetBool (runCondition, true);
			this.setLastCondition (runCondition);
		}
	}

	protected override void enableHit ()
	{
		if (anim != null && GameplayData.GameplayState == Gameplay.State.Racing) {
			this.resetSlowMotion ();
			this.resetCondition ();
			anim.SetBool (hitCondition, true);
			this.setLastCondition (hitCondition);
			// The delay is the length of the state layer 0 is in at this call. The new hit bool
			// takes effect only at the Animator's next update, so this can be the previous state's
			// length.
			base.Invoke ("disableHit", anim.GetCurrentAnimatorStateInfo(0).length);
		}
	}

	protected override void disableHit ()
	{
		// Checking lastCondition makes the scheduled call a no-op if a jump, turbo or other hook
		// replaced the hit before the delay ran out.
		if (anim != null && GameplayData.GameplayState == Gameplay.State.Racing && lastCondition == hitCondition) {
			this.resetSlowMotion ();
			this.resetCondition ();
			anim.SetBool (runCondition, true);
			this.setLastCondition (runCondition);
		}
	}

	protected override void enableTurbo ()
	{
		if (anim != null) {
			this.resetSlowMotion ();
			this.resetCondition ();
			anim.SetBool (turboCondition, true);
			this.setLastCondition (turboCondition);
		}
	}

	protected override void disableTurbo ()
	{
		if (anim != null) {
			this.resetSlowMotion ();
			this.resetCondition ();
			anim.SetBool (runCondition, true);
			this.setLastCondition (runCondition);
		}
	}

	protected override void timeOut ()
	{
		if (anim != null) {
			this.resetSlowMotion ();
			this.resetCondition ();
			anim.SetBool (timeOutCondition, true);
			this.setLastCondition (timeOutCondition);
			// These fixed values match the legacy defaults: speed goes from 3 down by 0.02 per
			// frame until it is at or below 0.5, about 125 frames.
			this.coroutine = StartCoroutine (slowMotion (3, 0.5f, 0.02f));
		}
	}

	protected override void dead ()
	{
		if (anim != null) {
			this.resetSlowMotion ();
			this.resetCondition ();
			anim.SetBool (deadCondition, true);
			this.setLastCondition (deadCondition);
		}
	}

	protected override void jumpStart ()
	{
		if (anim != null) {
			this.resetSlowMotion ();
			this.resetCondition ();
			anim.SetBool (jumpCondition, true);
			this.setLastCondition (jumpCondition);
		}
	}

	protected override void jumpEnd ()
	{
		if (anim != null && GameplayData.GameplayState == Gameplay.State.Racing) {
			this.resetSlowMotion ();
			this.resetCondition ();
			anim.SetBool (slipSteamCondition, true);
			this.setLastCondition (slipSteamCondition);
		}
	}
	
	protected override void pause ()
	{
		if (anim != null) {
			resumeSpeed = anim.speed;
			anim.speed = 0;
		}
	}
	
	protected override void resume ()
	{
		if (anim != null)
			anim.speed = resumeSpeed;
	}

	#endregion
}
