using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The device's local notifications: scheduled ones wait until the game removes them; while the
/// game runs it removes them every frame, so they only reach a player who left it.
/// </summary>
public static class Notifications
{
	public static readonly List<KeyValuePair<DateTime, string>> scheduled = new List<KeyValuePair<DateTime, string>>();

	public static void Schedule(float seconds, string text)
	{
		scheduled.Add(new KeyValuePair<DateTime, string>(DateTime.Now.AddSeconds(seconds), text));
		Debug.Log("Notification in " + seconds + " s: " + text);
	}

	public static void RemoveAllLocalNotifications()
	{
		scheduled.Clear();
	}
}
