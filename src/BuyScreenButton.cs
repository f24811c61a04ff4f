using System;
using UnityEngine;

/// <summary>
/// A buy button: shows the product it buys and, for an offer, the offer's product; a click runs
/// the action set with SetAction.
/// </summary>
public class BuyScreenButton : MonoBehaviour
{
	public UILabel productLabel;
	public UILabel offerLabel;

	private Action action;

	public void SetOffer(OfferData offer)
	{
		offerLabel.text = Localization.Get(offer.targetProductId.ToString());
	}

	public void Init(PurchaseKind product)
	{
		productLabel.text = Localization.Get(product.ToString());
	}

	public void SetAction(Action onBuy)
	{
		action = onBuy;
	}

	private void OnClick()
	{
		if (action != null) action();
	}
}
