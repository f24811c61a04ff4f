// Stands in for Amazon's sign-in SDK, as AmazonPaymentService calls it: no Amazon account is there unless a test gives one.
using System;

public static class AmazonSdk
{
	/// <summary>
	/// The signed-in account's id; null, no account. Only a test's own call may set it.
	/// </summary>
	public static string account;

	public static void SignIn(Action<string> onDone)
	{
		onDone(account);
	}
}
