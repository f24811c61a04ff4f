// Stands in for the Kakao SDK's login, as KakaoPaymentServiceUnity calls it: no Kakao account is there unless a test gives one.
using System;

public static class KakaoSdk
{
	/// <summary>
	/// The signed-in account's id; null, no account. Only a test's own call may set it.
	/// </summary>
	public static string account;

	public static void Login(Action<string> onDone)
	{
		onDone(account);
	}
}
