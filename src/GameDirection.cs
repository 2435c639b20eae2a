public enum GameDirection
{
	Forward,
	Backward,
	Static
}
