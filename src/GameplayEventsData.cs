public class GameplayEventsData
{
	public BossData boss;

	public GameplayEventsData(BossData boss)
	{
		this.boss = boss;
	}
}
