public enum GameShots
{
	Disable,
	Enable
}
