// Stand-ins for the analytics SDKs (Adjust's com.adjust.sdk and Ixty): they record what they are sent.
using System;
using System.Collections.Generic;

namespace com.adjust.sdk
{
	public static class Adjust
	{
		public static readonly List<string> sent = new List<string>();

		public static void Init(string appToken)
		{
			sent.Add("Init " + appToken);
		}
	}
}

public static class Ixty
{
	public static readonly List<string> sent = new List<string>();
	private static bool initialised;

	/// <summary>
	/// Both the key and the secret are needed.
	/// </summary>
	public static void Init(string key, string secret, bool debug, string userId)
	{
		if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(secret))
		{
			throw new ArgumentException("Ixty needs a key and a secret");
		}
		initialised = true;
		sent.Add("Init " + key);
	}

	public static void LogSessionStart()
	{
		if (!initialised)
		{
			throw new InvalidOperationException("Ixty is not initialised");
		}
		sent.Add("SessionStart");
	}
}
