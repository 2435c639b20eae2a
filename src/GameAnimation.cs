public enum GameAnimation
{
	Mecanim,
	Legacy
}
