/// <summary>
/// Three theme identifiers, Theme0 to Theme2, with the values 0, 1 and 2.
/// </summary>
public enum ThemeId
{
	Theme0,
	Theme1,
	Theme2
}
