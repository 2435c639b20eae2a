using UnityEngine;

public abstract class GameplayEventController : MonoBehaviour
{
	public enum State
	{
		Disabled,
		Near,
		Preparing,
		Running
	}

	protected State state = State.Disabled;
	protected float prepareT;
	protected float beginT;
	protected float eventDuration;

	protected void initHandler(object sender, GameplayEventArgs e)
	{
		state = State.Disabled;
		eventDuration = e.EventDuration;
		GameplayData.EventDuration = eventDuration;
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
