public class SpawnObj
{
}
