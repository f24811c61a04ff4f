using System;
using UnityEngine;

/// <summary>
/// The device's id: made once and kept in PlayerPrefs.
/// </summary>
public static class DeviceUniqueIdentifier
{
	private const string Key = "DeviceUniqueIdentifier";

	public static string Get()
	{
		string id = PlayerPrefs.GetString(Key, string.Empty);
		if (id.Length == 0)
		{
			id = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString(Key, id);
			PlayerPrefs.Save();
		}

		return id;
	}
}
