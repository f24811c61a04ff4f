using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The languages the game has strings for; the first one is the fallback.
/// </summary>
public class LanguageSetup
{
	private readonly List<string> languages = new List<string> { "English" };

	/// <summary>
	/// The device's language when the game has it, else the first language.
	/// </summary>
	public string GetDefaultLanguage()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		while (!culture.IsNeutralCulture && !culture.Equals(CultureInfo.InvariantCulture))
		{
			culture = culture.Parent;
		}
		return languages.Contains(culture.EnglishName) ? culture.EnglishName : languages[0];
	}
}
