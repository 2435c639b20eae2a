public class GameplayEvent
{
	public enum GameplayEventId
	{
		Boss,
		CoinStorm
	}

	public GameplayEventId id;
	public float odds;

	public GameplayEvent(GameplayEventId id, float odds)
	{
		this.id = id;
		this.odds = odds;
	}
}
