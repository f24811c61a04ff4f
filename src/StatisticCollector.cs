using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's statistics: each hit is kept in order in events as "category|action|label|value".
/// Unimportant errors are kept only while the server's signal level is above 0.
/// </summary>
public static class StatisticCollector
{
	public static readonly List<string> events = new List<string>();

	public static void Init()
	{
		SendEventHit("Session", "Start", GlobalSetup.deviceID, -1);
	}

	public static void Error(LogType type, string name, string details, bool important)
	{
		if (important || The.setup.levelOfStatistic > 0)
		{
			SendEventHit("Error", type.ToString(), name + (details != null ? ": " + details : string.Empty), -1);
		}
	}

	public static void SendEventHit(string category, string action, string label, int value)
	{
		events.Add(category + "|" + action + "|" + label + "|" + value);
	}

	/// <summary>
	/// A player's message to support, with the account and device ids when asked.
	/// </summary>
	public static void SupportEvent(string message, bool withIds)
	{
		SendEventHit("Support", message, withIds ? Auth.GetClientUid() + "/" + GlobalSetup.deviceID : string.Empty, -1);
	}
}
