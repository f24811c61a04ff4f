// Stands in for the platform store (in-app billing) that Payments buys from: every purchase is answered unpaid.
using System;
using System.Collections.Generic;

public static class StoreSdk
{
	/// <summary>
	/// False: purchases are answered unpaid. Only a test's own call may set it.
	/// </summary>
	public static bool paid;

	/// <summary>
	/// The product ids asked for, in order.
	/// </summary>
	public static readonly List<string> purchases = new List<string>();

	public static void Purchase(string productId, Action<bool> onDone)
	{
		purchases.Add(productId);
		onDone(paid);
	}
}
