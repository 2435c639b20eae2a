public enum GameStaticType
{
	Normal,
	Light
}
