/*
 * Drives a legacy Animation component by clip name, mapping each hook to one clip and its
 * configured playback speed. currentAnim names the clip whose state pause, resume and the
 * slow-motion coroutine adjust, so it must change whenever a new clip starts. Every transition
 * first stops any running slow motion, so a time-out's shrinking speed cannot carry into the next
 * clip. Enable hooks skip when their clip is already playing. Disable hooks return to Run only
 * while their own clip is still playing.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Player legacy animations
/// </summary>
public class PlayerLegacyAnimation : PlayerAnimation
{
	public Animation anim;
	
	public float runSpeed = 1;
	public float slipSteamSpeed = 1;
	public float hitSpeed = 1;
	public float turboSpeed = 2;
	/// <summary>
	/// Time-out slow motion starts at timeOutSpeedStart and drops by timeOutSpeedDelta each frame
	/// until it is at or below timeOutSpeedEnd. With 3, 0.5 and 0.02, that takes about 125 frames.
	/// </summary>
	public float timeOutSpeedStart = 3;
	public float timeOutSpeedEnd = 0.5f;
	public float timeOutSpeedDelta = 0.02f;
	public float deadSpeed = 1;
	public float jumpSpeed = 1;

	private string currentAnim = "Run";
	private Coroutine coroutine;
	/// <summary>
	/// Speed saved by pause and restored by resume. It starts at 1, so a resume before any pause
	/// plays at normal speed.
	/// </summary>
	private float resumeSpeed = 1;

	protected override void run (bool fade)
	{
		if (anim != null && !anim.IsPlaying ("Run")) {
			resetSlowMotion ();
			currentAnim = "Run";
			if (fade)
				anim.CrossFade (currentAnim);
			else
				anim.Play (currentAnim);
			anim [currentAnim].speed = runSpeed;
		}
	}

	private IEnumerator slowMotion (float iniSpeed, float endSpeed, float deltaSpeed)
	{
		anim [currentAnim].speed = iniSpeed;
		// The loop ends once speed is at or below endSpeed, so the last step can leave it just
		// below endSpeed. yield return 0 waits one frame per step.
		while (anim [currentAnim].speed > endSpeed) {
			anim [currentAnim].speed -= deltaSpeed;
			yield return 0;
		} 
	}

	private void resetSlowMotion ()
	{
		if (coroutine != null) {
			StopCoroutine (coroutine);
			coroutine = null;
			// This resets the speed of currentAnim, so callers must run it before assigning the
			// new clip name; otherwise the old clip keeps its slowed speed.
			anim [currentAnim].speed = 1;
		}
	}

	protected override void enableSlipSteam ()
	{
		if (anim != null && !anim.IsPlaying ("SlipSteam")) {
			resetSlowMotion ();
			currentAnim = "SlipSteam";
			anim.CrossFade (currentAnim);
			anim [currentAnim].speed = slipSteamSpeed;
		}
	}

	protected override void disableSlipSteam ()
	{
		if (anim != null && !anim.IsPlaying ("Run") && anim.IsPlaying ("SlipSteam") && GameplayData.GameplayState == Gameplay.State.Racing) {
			resetSlowMotion ();
			currentAnim = "Run";
			anim.CrossFade (currentAnim);
			anim [currentAnim].speed = runSpeed;
		}
	}

	protected override void enableHit ()
	{
		if (anim != null && !anim.IsPlaying ("Hit") && GameplayData.GameplayState == Gameplay.State.Racing) {
			resetSlowMotion ();
			currentAnim = "Hit";

			// Schedules disableHit by name after the clip's length in seconds. disableHit's checks
			// make that call a no-op if another animation or the hit-ended event got there first.
			this.Invoke ("disableHit", anim.GetClip(currentAnim).length);

			anim.Play (currentAnim);
			anim [currentAnim].speed = hitSpeed;
		}
	}

	protected override void disableHit ()
	{
		if (anim != null && !anim.IsPlaying ("Run") && anim.IsPlaying ("Hit") && GameplayData.GameplayState == Gameplay.State.Racing) {
			resetSlowMotion ();
			currentAnim = "Run";
			anim.CrossFade (currentAnim);
			anim [currentAnim].speed = runSpeed;
		}
	}

	protected override void enableTurbo ()
	{
		if (anim != null && !anim.IsPlaying ("Turbo")) {
			resetSlowMotion ();
			currentAnim = "Turbo";
			anim.CrossFade (currentAnim);
			anim [currentAnim].speed = turboSpeed;
		}
	}

	protected override void disableTurbo ()
	{
		if (anim != null && !anim.IsPlaying ("Run") && anim.IsPlaying ("Turbo")) {
			resetSlowMotion ();
			currentAnim = "Run";
			anim.CrossFade (currentAnim);
			anim [currentAnim].speed = runSpeed;
		}
	}

	protected override void timeOut ()
	{
		if (anim != null && !anim.IsPlaying ("TimeOut")) {
			resetSlowMotion ();
			currentAnim = "TimeOut";
			anim.CrossFade (currentAnim);
			coroutine = StartCoroutine (slowMotion (timeOutSpeedStart, timeOutSpeedEnd, timeOutSpeedDelta));
		}
	}

	protected override void dead ()
	{
		if (anim != null && !anim.IsPlaying ("Dead")) {
			resetSlowMotion ();
			currentAnim = "Dead";
			anim.CrossFade (currentAnim);
			anim [currentAnim].speed = deadSpeed;
		}
	}

	protected override void jumpStart ()
	{
		if (anim != null && !anim.IsPlaying ("Jump")) {
			resetSlowMotion ();
			currentAnim = "Jump";
			anim.CrossFade (currentAnim);
			anim [currentAnim].speed = jumpSpeed;
		}
	}

	protected override void jumpEnd ()
	{
		// A jump returns to SlipSteam rather than Run, and only if the jump clip is still the one
		// playing while racing.
		if (anim != null && !anim.IsPlaying ("SlipSteam") && anim.IsPlaying ("Jump") && GameplayData.GameplayState == Gameplay.State.Racing) {
			resetSlowMotion ();
			currentAnim = "SlipSteam";
			anim.CrossFade (currentAnim);
			anim [currentAnim].speed = slipSteamSpeed;
		}
	}
	
	protected override void pause ()
	{
		if (anim != null) {
			// Only the current clip's state is frozen; other states keep their speed.
			resumeSpeed = anim [currentAnim].speed;
			anim [currentAnim].speed = 0;
		}
	}
	
	protected override void resume ()
	{
		if (anim != null)
			anim [currentAnim].speed = resumeSpeed;
	}
}
