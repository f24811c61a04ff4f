/*
 * Fills the popup's reward rows from the offer's rewards in order. Each row gets its reward type's
 * sprite and an amount text from RewardHelper. Rows left over after the rewards run out have their
 * image and counter hidden. A null rewards list counts as empty, so every row is hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Special Offer View that shows the offer's rewards.
/// Images are organized by reward type, store each reward type icon as a reward setting.
/// </summary>
public class SpecialOfferViewRewards : SpecialOfferView {

	public List<RewardTypeTextureEntry> rewardImages;

	private Sprite GetImageForRewardType(RewardType rewardType) {
		if (rewardImages == null) {
			return null;
		}
		foreach (RewardTypeTextureEntry item in rewardImages) {
			if (item.rewardType == rewardType) {
				return item.image;
			}
		}
		return null;
	}

	#region Overrides

	internal override void InitOfferData(SpecialOfferPopup popup, OfferData activeOffer) {
		if (popup.rewardPanels == null) {
			return;
		}
		
		int rewardIt = 0;
		int rewardCount = activeOffer.rewards == null ? 0 : activeOffer.rewards.Count;

		// i walks the panels and rewardIt walks the rewards. A reward with no sprite advances only
		// rewardIt, so the next reward fills the same panel. Example: rewards A (no sprite), B and
		// C with three panels put B in panel 0 and C in panel 1, and hide panel 2.
		int i = 0;
		while (i < popup.rewardPanels.Count) {
			OfferRewardEntry panel = popup.rewardPanels[i];
			if (rewardIt >= rewardCount) {
				HidePanels(popup.rewardPanels[i]);
				i++;
				continue;
			}
			Reward reward = activeOffer.rewards[rewardIt];
			rewardIt++;
			Sprite sprite = GetImageForRewardType(reward.rewardType);
			if (sprite == null) {
				continue;
			}

			// Image
			if (panel.rewardImage != null) {
				UI2DSprite image = panel.rewardImage.GetComponent<UI2DSprite>();
				if (image != null) {
					image.sprite2D = sprite;
				}
			}

			// Description
			if (panel.rewardCounter != null) {
				UILabel counter = panel.rewardCounter.GetComponent<UILabel>();
				if (counter != null) {
					counter.text = RewardHelper.GetRewardAmount(reward.rewardType, reward.amount);
				}
			}
			i++;
		}
	}

	private void HidePanels(OfferRewardEntry row) {
		// Unity's object-to-bool test skips rows whose image or counter is unset.
		if (row.rewardImage) {
			NGUITools.SetActive(row.rewardImage, false);
		}
		if (row.rewardCounter) {
			NGUITools.SetActive(row.rewardCounter, false);
		}
	}
	#endregion
}

[Serializable]
public class RewardTypeTextureEntry {
	public RewardType rewardType;
	public Sprite image;
}
