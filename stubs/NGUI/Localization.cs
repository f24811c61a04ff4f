// Stand-in for NGUI's Localization: the game's strings, read once from Localization.txt beside the
// program, one "key=value" a line, "\n" in a value standing for a line break.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Localization
{
	private static Dictionary<string, string> mDictionary;

	/// <summary>
	/// The chosen language, kept in PlayerPrefs as "Language".
	/// </summary>
	public static string language
	{
		get { return PlayerPrefs.GetString("Language", "English"); }
		set { PlayerPrefs.SetString("Language", value); }
	}

	private static Dictionary<string, string> dictionary
	{
		get
		{
			if (mDictionary == null)
			{
				mDictionary = new Dictionary<string, string>();
				string path = Path.Combine(AppContext.BaseDirectory, "Localization.txt");
				if (File.Exists(path))
				{
					foreach (string line in File.ReadAllLines(path))
					{
						int eq = line.IndexOf('=');
						if (eq > 0)
						{
							mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
						}
					}
				}
				else
				{
					Debug.LogError("Localization file not found: " + path);
				}
			}
			return mDictionary;
		}
	}

	/// <summary>
	/// The string for key, or the key itself when there is none.
	/// </summary>
	public static string Get(string key)
	{
		string value;
		return key != null && dictionary.TryGetValue(key, out value) ? value : key;
	}
}
