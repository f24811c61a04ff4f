/*
 * Same layout and ruby labels as BuyGoldScreenNew, but the exchange button converts rubiesExchange
 * into stars. ShowPopup only starts the animation and stores the callbacks. rubiesExchange stays 0
 * and the labels stay untouched until SetRubies or SetGold is called on the instance. On success
 * it shows a stars message and closes, or calls onConvert and closes; on failure it opens
 * BuyScreenNew.
 */
using UnityEngine;
using System;

public class BuyStarsPopup : IngamePopup {

	public GameObject exchangeButton;
	public UILabel rubyCount;
	public UILabel goldCount;
	public UIWidget window;
	public UILabel descr;
	public Action onConvert;
	
	public UILabel ButtonLabel;
	public UISprite ButtonBack;
	
	int rubiesExchange;
	int goldExchange;
	
	public static bool PopupExists() {
		return PrefabLibrary.PopupExists(typeof(BuyStarsPopup));
	}
	
	public static void ShowPopup(Action onClose = null, Action onConvert = null) {
		if (PopupExists()) {
			BuyStarsPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(BuyStarsPopup)) as BuyStarsPopup;
			popup.StartAnimation();
			popup.onClose = onClose;
			popup.onConvert = onConvert;
        } else {
            Debug.Log("BuyScreenNew not found!");
        }
	}
	
	protected override void ManualStart() {
        InitButtons();
	}
	
    void SetLabels()
    {
        rubyCount.text = rubiesExchange + " [ruby]";
        goldCount.text = goldExchange + " [gold]";

		// onConvert is read when SetRubies runs, so it must already be set for the
		// "ExchangeRubiesAndBuy" text to appear.
		if (onConvert == null) {
			UIUtils.Localize(ButtonLabel, "ExchangeRubies");
			LabelSizeListener.SetButtonSize(ButtonBack, ButtonLabel, 40, 16);
		} else {
			UIUtils.Localize(ButtonLabel, "ExchangeRubiesAndBuy");
			LabelSizeListener.SetButtonSize(ButtonBack, ButtonLabel, 40, 16);
		}
	}

	public void SetRubies(int rubies)
	{
        rubiesExchange = rubies;
		goldExchange = rubiesExchange * The.rubySetup.RubiesToGoldRatio;
		SetLabels();
	}
	
	internal void SetDescrKey(string descrKey) {
		if (string.IsNullOrEmpty(descrKey)) {
			NGUITools.SetActiveSelf(descr.gameObject, false);
			window.height = 280;
		} else {
			NGUITools.SetActiveSelf(descr.gameObject, true);
			UIUtils.Localize(descr, "YouNeedMoreGoldDescr2");
			window.height = 500;
		}
	}
	
	/// <summary>
	/// Sizes the ruby amount by the gold shortfall, as in BuyGoldScreenNew: price 250, current gold
	/// 100 and ratio 20 give 8 rubies.
	/// </summary>
	public void SetGold(int goldPrice) {
        int diffGold = Math.Max(1, goldPrice - The.progress.GetCurrentGold());
		SetRubies((int)Mathf.Ceil(diffGold * 1f / The.rubySetup.RubiesToGoldRatio));
	}
	
	void InitButtons(Action action = null) {
		UIEventListener.Get(exchangeButton).onClick = delegate(GameObject go) {
			if (Integration.ConvertRubiesToStars(rubiesExchange)) {
				if (onConvert == null) {
					// Integer division: 7 rubies with a StarToRubyRatio of 2 reports 3 stars.
					string message = string.Format(Localization.Get("GotStars"), rubiesExchange / The.rubySetup.StarToRubyRatio);
					SmallItemPopup.ShowPopup(IconsHelper.Get(Icons.Star, IconSize.Normal), message, delegate { 
						Close();
						if (action != null) {
							action();
						}
					});
				} else {
					onConvert();
					Close();
					if (action != null) {
						action();
					}
				}
			} else {
				BuyScreenNew.ShowPopup(null);
			}
		};
	}
}
