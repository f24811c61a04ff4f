// Stands in for the Facebook SDK's login, as FacebookPlugin calls it: there is no Facebook account here.
using System;

public static class FacebookSdk
{
	/// <summary>
	/// Calls back with the account's id; null, as no account is signed in.
	/// </summary>
	public static void LogIn(Action<string> onDone)
	{
		onDone(null);
	}
}
