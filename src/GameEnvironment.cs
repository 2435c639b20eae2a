public enum GameEnvironment
{
	Land,
	Air
}
