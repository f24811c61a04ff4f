/// <summary>
/// A SALE_POPUP event: the offer shown in the special offer popup while the sale runs.
/// </summary>
public class SaleEvent : SpecialEvent
{
	public OfferData offer;
}
