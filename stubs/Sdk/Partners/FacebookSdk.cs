// Stands in for the Facebook SDK's login, as FacebookPlugin calls it: no Facebook account is there unless a test gives one.
using System;

public static class FacebookSdk
{
	/// <summary>
	/// The signed-in account's id; null, no account. Only a test's own call may set it.
	/// </summary>
	public static string account;

	public static void LogIn(Action<string> onDone)
	{
		onDone(account);
	}
}
