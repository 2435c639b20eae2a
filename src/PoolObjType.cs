/// <summary>
/// Names the kinds of pooled objects; each SpawnObj entry picks one through its type field.
/// </summary>
public enum PoolObjType
{
	Opponent,
	Opponent_Slow,
	Boss,
	Turbo,
	Coin,
	Ramp,
	Reductive
}
