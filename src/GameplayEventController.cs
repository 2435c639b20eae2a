using UnityEngine;

// Drives a gameplay event by the player's run: once raised it waits until the player is within the near distance
// of the event's place, then prepares there, begins when the preparation time is over and runs each frame after.
public abstract class GameplayEventController : MonoBehaviour
{
	public enum State
	{
		Disabled,
		Near,
		Preparing,
		Running
	}

	public float prepareDuration = 3f;

	protected State state = State.Disabled;
	protected float prepareT;
	protected float beginT;
	protected float eventDuration;

	private bool raised;
	private int distToNear;
	private float eventPos;

	protected void initHandler(object sender, GameplayEventArgs e)
	{
		state = State.Disabled;
		eventDuration = e.EventDuration;
		GameplayData.EventDuration = eventDuration;
		GameplayData.EventTimeLeft = eventDuration;

		raised = true;
		distToNear = Random.Range(e.DistToNearMin, e.DistToNearMax + 1);
		eventPos = GameplayData.Player.transform.position.z + Random.Range(e.DistToEventMin, e.DistToEventMax + 1);
		GameplayData.DistToBeginEvent = Mathf.CeilToInt(eventPos - GameplayData.Player.transform.position.z);
	}

	private void OnEnable()
	{
		EventManager.EndRace += endRaceHandler;
	}

	private void OnDisable()
	{
		EventManager.EndRace -= endRaceHandler;
	}

	private void endRaceHandler(object sender, System.EventArgs e)
	{
		raised = false;
		state = State.Disabled;
	}

	private void Update()
	{
		if (GameplayData.GameplayState != Gameplay.State.Racing || GameplayData.Player == null)
		{
			return;
		}

		if (raised)
		{
			GameplayData.DistToBeginEvent = Mathf.CeilToInt(eventPos - GameplayData.Player.transform.position.z);
			if (state == State.Disabled && GameplayData.DistToBeginEvent <= distToNear)
			{
				nearEvent();
			}
			if (GameplayData.DistToBeginEvent <= 0)
			{
				raised = false;
				GameplayData.EventPrepareTimeLeft = prepareDuration;
				prepareEvent();
			}
		}
		else if (state == State.Preparing)
		{
			GameplayData.EventPrepareTimeLeft = prepareDuration - (GameplayData.RaceTime - prepareT);
			if (GameplayData.EventPrepareTimeLeft <= 0f)
			{
				beginEvent();
			}
		}
		else if (state == State.Running)
		{
			run();
		}
	}

	protected abstract void nearEvent();
	protected abstract void prepareEvent();
	protected abstract void beginEvent();
	protected abstract void run();

	protected float getTimeLeft()
	{
		return eventDuration - (GameplayData.RaceTime - beginT);
	}

	protected bool timeOut()
	{
		return getTimeLeft() <= 0f;
	}
}
