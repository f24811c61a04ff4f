using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the payment service and buys from the store. Only a paid answer of the store grants a
/// product; the cheats partner buys nothing.
/// </summary>
public static class Payments
{
	private static readonly Dictionary<PurchaseKind, int> RubyPacks = new Dictionary<PurchaseKind, int>
	{
		{ PurchaseKind.Rubies1, 10 }, { PurchaseKind.Rubies2, 50 }, { PurchaseKind.Rubies3, 120 }, { PurchaseKind.Rubies4, 250 }, { PurchaseKind.Rubies5, 600 }
	};

	/// <summary>
	/// The default service logs in to the game's server with the device's id.
	/// </summary>
	public static void CreatePaymentService(GameObject host)
	{
		The.paymentService = host.AddComponent<ServerPaymentService>();
	}

	public static void InitPaymentService()
	{
		The.paymentService.Init(null);
	}

	public static bool PaymentServiceExists()
	{
		return The.paymentService != null;
	}

	/// <summary>
	/// A running custom price for the product has the store sell its target product instead;
	/// what is granted stays the product asked for.
	/// </summary>
	public static void Purchase(PurchaseKind kind)
	{
		if (kind == PurchaseKind.None || The.partnerSetup.currentPartnerConfig.realMoneyPurchaseDisabled)
		{
			Debug.LogWarning("Purchase not possible: " + kind);
			PaymentErrorPopup.ShowPopup();
			return;
		}

		string product = kind.ToString();
		foreach (CustomPrice price in Integration.customPrices)
		{
			if (price.originProductId == kind.ToString() && !price.Expired())
			{
				product = price.targetProductId;
			}
		}

		StoreSdk.Purchase(product, paid =>
		{
			StatisticCollector.SendEventHit("Purchase", product, paid ? "Paid" : "Unpaid", -1);
			if (!paid)
			{
				PaymentErrorPopup.ShowPopup();
			}
			else if (RubyPacks.ContainsKey(kind))
			{
				Wealth.Add(WealthType.RUBIES, RubyPacks[kind], TransactionType.Purchase);
			}
			else
			{
				Wealth.Add(kind == PurchaseKind.Premium ? WealthType.PREMIUM : WealthType.NO_ADS, 1, TransactionType.Purchase);
			}
		});
	}

	/// <summary>
	/// The player's account id on the server, or the device's id before a login.
	/// </summary>
	public static string GetClientSystemUid()
	{
		return Auth.IsAuthorized() ? Auth.GetClientUid() : GlobalSetup.deviceID;
	}
}
