/*
 * Picks the sprite for the popup's rewardPanel from purchaseImages by the offer's originProductId,
 * falling back to the PurchaseKind.None entry. The panel is hidden when neither entry yields a
 * sprite or when the panel has no UI2DSprite.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Special Offer View that shows one image chosen by the offer's origin product.
/// </summary>
public class SpecialOfferViewPurchaseKind : SpecialOfferView {

	public List<PurchaseKindTextureEntry> purchaseImages;

	private Sprite GetImageForPurchaseKind(PurchaseKind purchase) {
		if (purchaseImages == null) {
			return null;
		}
		// Linear scan in which the first entry with a matching kind wins, so later duplicates are
		// ignored; a null list yields no sprite.
		foreach (PurchaseKindTextureEntry entry in purchaseImages) {
			if (entry.purchaseKind == purchase) {
				return entry.image;
			}
		}
		return null;
	}

	internal override void InitOfferData(SpecialOfferPopup popup, OfferData activeOffer) {
		// Without a rewardPanel, the popup is left untouched.
		if (popup.rewardPanel == null) {
			return;
		}
		Sprite sprite = GetImageForPurchaseKind(activeOffer.originProductId);
		if (sprite == null) {
			// fall back to the default image
			sprite = GetImageForPurchaseKind(PurchaseKind.None);
			if (sprite == null) {
				NGUITools.SetActive(popup.rewardPanel, false);
				return;
			}
		}
		UI2DSprite image = popup.rewardPanel.GetComponent<UI2DSprite>();
		if (image != null) {
			NGUITools.SetActive(popup.rewardPanel, true);
			image.sprite2D = sprite;
		} else {
			NGUITools.SetActive(popup.rewardPanel, false);
		}
	}
}
