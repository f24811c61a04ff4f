using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Store products, as the payment services buy them.
/// </summary>
public enum PurchaseKind
{
	None,
	Rubies1,
	Rubies2,
	Rubies3,
	Rubies4,
	Rubies5,
	Premium,
	NoAds,
}

/// <summary>
/// A special offer: the product bought (originProductId), the product it names (targetProductId)
/// and its rewards; an offer with an Image shows only that picture.
/// </summary>
public class OfferData
{
	public Texture2D Image;
	public PurchaseKind originProductId;
	public PurchaseKind targetProductId;
	public List<Reward> rewards = new List<Reward>();

	public string SerializeJson()
	{
		return JsonMapper.ToJson(this);
	}
}
