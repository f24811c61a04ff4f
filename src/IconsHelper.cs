public enum Icons
{
	Gold,
	Ruby,
	Star,
	Warning,
}

public enum IconSize
{
	Normal,
}

/// <summary>
/// Names the atlas sprites of the game's icons.
/// </summary>
public static class IconsHelper
{
	/// <summary>
	/// The sprite name is "Icon", the icon and the size, e.g. "IconGoldNormal".
	/// </summary>
	public static string Get(Icons icon, IconSize size)
	{
		return "Icon" + icon + size;
	}
}
