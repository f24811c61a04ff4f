public static class SpecialSaleManager
{
	/// <summary>
	/// A sale that has started opens the special offer popup, timed to the sale's end (the popup
	/// refuses a sale without an offer or time left).
	/// </summary>
	public static void SetConfig(SaleEvent sale)
	{
		if (!sale.NotStarted())
		{
			SpecialOfferPopup.ShowPopup(sale.offer, () => (sale.startTo - Utils.UnixTimeMillis()) / 1000f);
		}
	}
}
