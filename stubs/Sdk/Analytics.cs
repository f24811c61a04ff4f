// Stand-ins for the analytics SDKs (Adjust's com.adjust.sdk and Ixty): they record what they are sent.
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

	public static void Init(string key, string secret, bool debug, string userId)
	{
		sent.Add("Init " + key);
	}

	public static void LogSessionStart()
	{
		sent.Add("SessionStart");
	}
}
