public class Lane
{
	public static readonly Lane Left = new Lane(-3f);
	public static readonly Lane Middle = new Lane(0f);
	public static readonly Lane Right = new Lane(3f);

	private float pos;

	private Lane(float pos)
	{
		this.pos = pos;
	}

	public float Pos {
		get {
			return pos;
		}
	}
}
