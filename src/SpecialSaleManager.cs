using UnityEngine;

public static class SpecialSaleManager
{
	/// <summary>
	/// A running sale with an offer opens the special offer popup, timed to the sale's end.
	/// </summary>
	public static void SetConfig(SaleEvent sale)
	{
		if (!sale.Active() || sale.offer == null)
		{
			Debug.Log("Sale " + sale.id + " not running or without an offer");
			return;
		}

		SpecialOfferPopup.ShowPopup(sale.offer, () => (sale.startTo - Utils.UnixTimeMillis()) / 1000f);
	}
}
