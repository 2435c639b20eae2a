// One kind of object the spawner lays on the road: at most amount of them at once, the next one after the player
// has run distMin to distMax meters.
[System.Serializable]
public class SpawnObj
{
	public PoolObjType type;
	public int amount;
	public float distMin;
	public float distMax;
}
