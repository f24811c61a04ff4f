// Stands in for Amazon's sign-in SDK, as AmazonPaymentService calls it: there is no Amazon account here.
using System;

public static class AmazonSdk
{
	public static void SignIn(Action<string> onDone)
	{
		onDone(null);
	}
}
