/*
 * Shows one button per gold pack from The.rubySetup.GoldExchangeRates and fills each button's
 * gold, bonus and ruby-price labels at start, while keeping the buttons hidden. ShowPopup zeroes
 * the buttons' panel alpha before the popup's own animation runs. AfterStartAnimation then slides
 * and fades the buttons in one after another. Only when the last fade finishes does AddActions
 * bind each pack to its button, so a button clicked earlier has no pack and ignores the click. A
 * successful purchase is reported through onConvert when the caller supplied one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class BuyGoldBigScreenNew : IngamePopup {

	public List<BuyGoldButton> buyGold;
	public GameObject animButton;
	/// <summary>
	/// Optional callback that BuyGoldButton runs after a successful conversion in place of its
	/// default reward message.
	/// </summary>
	public Action onConvert;
	float delay = 0.1f;
	float animTime = 0.3f;
	UITweener.Method moveMethod = UITweener.Method.EaseOut;
	
	public static bool PopupExists() {
		return PrefabLibrary.PopupExists(typeof(BuyGoldBigScreenNew));
	}
	
	public static void ShowPopup(Action onClose = null, Action onConvert = null) {
		if (PopupExists()) {
			BuyGoldBigScreenNew popup = PrefabLibrary.GetPreloadedPopup(typeof(BuyGoldBigScreenNew)) as BuyGoldBigScreenNew;
			popup.Prepare();
			popup.StartAnimation();
			popup.onClose = onClose;
			popup.onConvert = onConvert;
        } else {
            Debug.Log("BuyGoldBigScreenNew not found!");
        }
	}
	
    protected override void ManualStart()
    {
        int counter = 0;
        // buyGold is indexed by each pack's position, so it must hold at least as many buttons as
        // there are exchange rates.
        foreach (GoldPackConfig pack in The.rubySetup.GoldExchangeRates)
        {
			BuyGoldButton button = buyGold[counter];
        	NGUITools.SetActiveSelf(button.gameObject, false);
            Transform money = button.transform.FindChild("Money");
			money.GetComponent<UILabel>().text = pack.Gold + " [gold]";

			int bonus = pack.GetBonusGold();
			// Without a bonus, the BonusButton's label keeps whatever text the prefab gives it.
			if (bonus > 0)
			{
				Transform bonusButton = button.transform.FindChild("BonusButton");
				Transform bonusLabel = bonusButton.FindChild("BonusLabel");
				if(bonusLabel != null)
					bonusLabel.GetComponent<UILabel>().text = "+" + bonus + " [gold]";
				else
					Debug.LogError("bonusLabel not found! moved?!");
			}
			Transform priceButton = button.transform.FindChild("PriceButton");
			Transform buttonLabel = priceButton.FindChild("ButtonLabel");
			if(buttonLabel != null)
				buttonLabel.GetComponent<UILabel>().text = pack.Ruby + " [ruby]";
			else
				Debug.LogError("buttonLabel not found! moved?!");
	
			counter++;
        }
		// This is true in play mode and in builds, and false only when the editor runs this
		// outside play mode, so no listener is wired then.
		if (Application.isPlaying || !Application.isEditor) {
			// Clicking animButton replays the staggered entrance.
			UIEventListener.Get(animButton).onClick = delegate {
				InitButtons();
			};
		}
	}

	protected override void AfterStartAnimation() {
		InitButtons();
	}

	protected override void BeforeClose() {
		foreach (BuyGoldButton button in buyGold) {
			panels.Add(button.GetComponent<UIPanel>());
		}
	}

	void InitButtons() {
		if (Application.isPlaying || !Application.isEditor) {
			TweenAlpha last = null;
            int it = 0;
			foreach (BuyGoldButton btn in buyGold) {
				btn.GetComponent<UIPanel>().alpha = 0f;
				NGUITools.SetActiveSelf(btn.gameObject, true);
				// Each button moves from (0,0,-10) to its layout position while fading from 0 to
				// 1. With delay 0.1 and animTime 0.3, the third button (it = 2) starts at 0.2 s
				// and ends at 0.5 s.
				TweenPosition tweenP = TweenPosition.Begin(btn.gameObject, animTime, btn.transform.localPosition);
				tweenP.from = new Vector3(0f, 0f, -10f);
				tweenP.method = moveMethod;
				tweenP.delay = delay * it;
				// alpha
				TweenAlpha tweenA = TweenAlpha.Begin(btn.gameObject, animTime, 1f);
				tweenA.from = 0f;
				tweenA.delay = delay * it;
				last = tweenA;
                it++;
			}
			// last is null only when buyGold is empty, and then no packs are bound.
			if (last != null) {
				EventDelegate.Set(last.onFinished, delegate {
                    AddActions();
                }, true);
			}
		}
	}
	
    void AddActions()
    {
        int counter = 0;
		// Uses the same pack-index-to-button-index pairing as ManualStart.
		foreach (GoldPackConfig pack in The.rubySetup.GoldExchangeRates)
        {
			buyGold[counter].SetPack(this, pack);
			counter++;
        }
	}

	void Prepare() {
		foreach (BuyGoldButton a in buyGold) {
			a.GetComponent<UIPanel>().alpha = 0f;
		}
	}
}
