[System.Serializable]
public class BossData
{
	public int BossPriority;
	public float BossOdds;
	public float BossOddsDec;

	public int BossNearDistMin;
	public int BossNearDistMax;
	public int BossDistToEventMin;
	public int BossDistToEventMax;
	public float BossDuration;

	public float BossDistToPlayer;
	public float BossApproachingSpeedDec;

	public float BossChangeReductorOddsMin;
	public float BossChangeReductorOddsMax;
	public float BossReductiveDuration;
	public float BossReductiveSpeedInc;
	public float BossReductiveSpeedDec;

	public int BossCoinsReward;
	public float BossTimeReward;
}
