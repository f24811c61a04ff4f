using System;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// The player's save: kept as JSON in PlayerPrefs and sent to the game's server.
/// </summary>
public static class Saves
{
	private const string SaveKey = "save";

	/// <summary>
	/// True once the save is loaded or made.
	/// </summary>
	public static bool isReady;

	/// <summary>
	/// The stored save, read back and migrated; without a readable one, a new default save when
	/// createNew is set, else null.
	/// </summary>
	public static ProgressAbstract LoadSave(bool createNew)
	{
		ProgressAbstract progress = ReadSave(PlayerPrefs.GetString(SaveKey, ""));
		return progress == null && createNew ? NewSave() : progress;
	}

	/// <summary>
	/// A save's text read back and migrated; null when it is empty or unreadable.
	/// </summary>
	public static ProgressAbstract ReadSave(string text)
	{
		ProgressAbstract progress = null;
		if (!string.IsNullOrEmpty(text))
		{
			try
			{
				progress = Utils.FromJson<Progress>(JsonMapper.ToObject(text));
			}
			catch (Exception e)
			{
				Debug.LogError("Save unreadable: " + e.Message);
			}
		}
		if (progress != null)
		{
			progress.OnDeserialized();
		}
		return progress;
	}

	private static ProgressAbstract NewSave()
	{
		ProgressAbstract progress = new Progress();
		ProgressLogic.SetupDefaultSave(progress);
		return progress;
	}

	/// <summary>
	/// True when the stored save was read; false when a new default save was made.
	/// </summary>
	public static bool LoadSaveOrCreateNew()
	{
		ProgressAbstract stored = LoadSave(false);
		The.progress = stored ?? NewSave();
		isReady = true;
		return stored != null;
	}

	public static void SaveProgress()
	{
		string hash;
		Store(out hash);
	}

	public static void SaveProgressToServer()
	{
		string hash;
		string text = Store(out hash);
		if (text != null)
		{
			Server.SendPostRequest(SaveRequest.Create(text, hash), null);
		}
	}

	/// <summary>
	/// The save's text and its hash (MD5, hex).
	/// </summary>
	public static string GetSaveTextAndHash(ProgressAbstract progress, out string hash)
	{
		string text = progress.Serialize();
		hash = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text)));
		return text;
	}

	private static string Store(out string hash)
	{
		hash = null;
		if (The.progress == null)
		{
			Debug.LogError("No progress to save");
			return null;
		}
		string text = GetSaveTextAndHash(The.progress, out hash);
		PlayerPrefs.SetString(SaveKey, text);
		PlayerPrefs.Save();
		return text;
	}
}
