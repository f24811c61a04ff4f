// Stand-in for the I2 Localization package (namespace I2.Loc): the game's scripts import the namespace
// and call nothing in it, so it only has to exist.
namespace I2.Loc
{
	internal static class LocalizationManager
	{
	}
}
