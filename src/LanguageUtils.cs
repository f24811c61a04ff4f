using UnityEngine;

public static class LanguageUtils
{
	/// <summary>
	/// Switches the game's strings to the language, which is kept for the next start.
	/// </summary>
	public static void ChangeLanguage(string language)
	{
		Localization.language = language;
		Debug.Log("Language: " + language);
	}
}
