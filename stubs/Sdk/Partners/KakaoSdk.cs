// Stands in for the Kakao SDK's login, as KakaoPaymentServiceUnity calls it: there is no Kakao account here.
using System;

public static class KakaoSdk
{
	public static void Login(Action<string> onDone)
	{
		onDone(null);
	}
}
