using System.Collections.Generic;
using System.Text;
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
/// A special offer: paying for originProductId gives targetProductId and the rewards; an offer
/// with an Image shows only that picture.
/// </summary>
public class OfferData
{
	public Texture2D Image;
	public PurchaseKind originProductId;
	public PurchaseKind targetProductId;
	public List<Reward> rewards = new List<Reward>();

	public string SerializeJson()
	{
		StringBuilder sb = new StringBuilder("{\"originProductId\":\"" + originProductId + "\",\"targetProductId\":\"" + targetProductId + "\",\"rewards\":[");
		for (int i = 0; i < rewards.Count; i++)
		{
			sb.Append(i > 0 ? "," : "").Append("{\"rewardType\":\"" + rewards[i].rewardType + "\",\"amount\":" + rewards[i].amount + "}");
		}
		return sb.Append("]}").ToString();
	}
}
