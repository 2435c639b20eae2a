/*
 * Routes race gameplay events from EventManager to animation hooks that subclasses implement, so
 * one set of event wiring serves different animation systems. OnEnable subscribes a handler to
 * each of the seventeen events and then starts the run animation without a fade. OnDisable removes
 * the same handlers, so a disabled object no longer reacts. Most handlers forward straight to one
 * hook; a few filter the event or choose whether to fade, as noted below.
 */
using UnityEngine;

/// <summary>
/// Base class from Player animations
/// </summary>
public abstract class PlayerAnimation : MonoBehaviour
{
	/// <summary>
	/// Returns to the running animation. fade asks for a blend from the current animation instead
	/// of an immediate switch. Several events lead here: enabling, race start and end, an aborted
	/// time-out, and save-me.
	/// </summary>
	protected abstract void run (bool fade);
	protected abstract void enableSlipSteam ();
	protected abstract void disableSlipSteam ();
	protected abstract void enableHit ();
	protected abstract void disableHit ();
	protected abstract void enableTurbo ();
	protected abstract void disableTurbo ();
	protected abstract void timeOut ();
	protected abstract void dead ();
	protected abstract void pause ();
	protected abstract void resume ();
	protected abstract void jumpStart ();
	protected abstract void jumpEnd ();

	#region MonoBehaviour implementation

	void OnEnable ()
	{
		// Handlers are added before run so the object is already listening when it first shows the
		// run pose. Every += here has a matching -= in OnDisable, so a disabled instance is not
		// called.
		EventManager.EndRace += endRaceHandler;
		EventManager.StartRace += startRaceHandler;
		EventManager.EnableSlipSteam += enableSlipSteamHandler;
		EventManager.DisableSlipSteam += disableSlipSteamHandler;
		EventManager.PlayerHit += playerHitHandler;
		EventManager.PlayerHitEnded += playerHitEndedHandler;
		EventManager.EnableTurbo += enableTurboHandler;
		EventManager.DisableTurbo += disableTurboHandler;
		EventManager.RaceTimeOut += raceTimeOutHandler;
		EventManager.AbortRaceTimeOut += abortRaceTimeOutHandler;
		EventManager.RaceDead += raceDeadHandler;
		EventManager.DeadEnd += deadEndHandler;
		EventManager.SaveMe += saveMeHandler;
		EventManager.Pause += pauseHandler;
		EventManager.Resume += resumeHandler;
		EventManager.JumpStart += jumpStartHandler;
		EventManager.JumpEnd += jumpEndHandler;

		run (false);
	}
	
	void OnDisable ()
	{
		EventManager.EndRace -= endRaceHandler;
		EventManager.StartRace -= startRaceHandler;
		EventManager.EnableSlipSteam -= enableSlipSteamHandler;
		EventManager.DisableSlipSteam -= disableSlipSteamHandler;
		EventManager.PlayerHit -= playerHitHandler;
		EventManager.PlayerHitEnded -= playerHitEndedHandler;
		EventManager.EnableTurbo -= enableTurboHandler;
		EventManager.DisableTurbo -= disableTurboHandler;
		EventManager.RaceTimeOut -= raceTimeOutHandler;
		EventManager.AbortRaceTimeOut -= abortRaceTimeOutHandler;
		EventManager.RaceDead -= raceDeadHandler;
		EventManager.DeadEnd -= deadEndHandler;
		EventManager.SaveMe -= saveMeHandler;
		EventManager.Pause -= pauseHandler;
		EventManager.Resume -= resumeHandler;
		EventManager.JumpStart -= jumpStartHandler;
		EventManager.JumpEnd -= jumpEndHandler;
	}

	#endregion

	#region Event handlers

	void endRaceHandler (object sender, System.EventArgs e)
	{
		this.run (false);
	}

	void startRaceHandler (object sender, StartRaceEventArgs e)
	{
		// Runs only when the GameObject's own active flag is set.
		if (gameObject.activeSelf)
			this.run (false);
	}

	void enableSlipSteamHandler (object sender, System.EventArgs e)
	{
		this.enableSlipSteam ();
	}

	void disableSlipSteamHandler (object sender, System.EventArgs e)
	{
		this.disableSlipSteam ();
	}

	void playerHitHandler (object sender, PlayerHitEventArgs e)
	{
		// Only front hits start the hit animation; other hits leave the current animation as it
		// is.
		if (e.FrontHit)
			this.enableHit ();
	}

	void playerHitEndedHandler (object sender, System.EventArgs e)
	{
		this.disableHit ();
	}

	void enableTurboHandler (object sender, System.EventArgs e)
	{
		this.enableTurbo ();
	}

	void disableTurboHandler (object sender, System.EventArgs e)
	{
		this.disableTurbo ();
	}

	void raceTimeOutHandler (object sender, System.EventArgs e)
	{
		this.timeOut ();
	}

	void abortRaceTimeOutHandler (object sender, System.EventArgs e)
	{
		this.run (false);
	}

	void raceDeadHandler (object sender, System.EventArgs e)
	{
		this.dead ();
	}

	void deadEndHandler (object sender, System.EventArgs e)
	{
		// A dead end plays the death animation only when Database.LoadNoAds() returns true;
		// otherwise nothing changes here.
		if (Database.LoadNoAds())
			this.dead ();
	}

	void saveMeHandler (object sender, System.EventArgs e)
	{
		// Save-me resumes running with a cross-fade, unlike the other paths back to run, which
		// switch at once.
		this.run (true);
	}
	
	void pauseHandler (object sender, System.EventArgs e)
	{
		this.pause();
	}
	
	void resumeHandler (object sender, System.EventArgs e)
	{
		this.resume();
	}
	
	void jumpStartHandler (object sender, System.EventArgs e)
	{
		this.jumpStart();
	}
	
	void jumpEndHandler (object sender, System.EventArgs e)
	{
		this.jumpEnd();
	}

	#endregion
}
