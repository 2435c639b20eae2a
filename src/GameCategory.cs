public enum GameCategory
{
	Vehicle,
	Animal,
	Thing
}
