public enum GameDaytime
{
	Day,
	Night
}
