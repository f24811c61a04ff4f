/*
 * Offers a single ruby-to-gold exchange sized to cover a gold shortfall. ShowPopup stores
 * onConvert before SetGold, because SetLabels, reached through SetRubies, picks the button text by
 * whether onConvert is set; SetDescrKey then sizes the window. The exchange button converts
 * rubiesExchange. It then either shows a gold message and closes, or calls onConvert and closes. A
 * failed conversion opens BuyScreenNew.
 */
using UnityEngine;
using System;

public class BuyGoldScreenNew : IngamePopup {

	public GameObject exchangeButton;
	public UILabel rubyCount;
	public UILabel goldCount;
	public UIWidget window;
	public UILabel descr;
	public Action onConvert;

	public UILabel ButtonLabel;
	public UISprite ButtonBack;
	
	/// <summary>
	/// Ruby amount the button spends; goldExchange is that amount times RubiesToGoldRatio and is
	/// used only for the labels.
	/// </summary>
	int rubiesExchange;
	int goldExchange;
	
	public static bool PopupExists() {
		return PrefabLibrary.PopupExists(typeof(BuyGoldScreenNew));
	}
	
	public static void ShowPopup(int gold = 1, string descrKey = null, Action onClose = null, Action onConvert = null) {
		if (PopupExists()) {
			BuyGoldScreenNew popup = PrefabLibrary.GetPreloadedPopup(typeof(BuyGoldScreenNew)) as BuyGoldScreenNew;
			popup.onConvert = onConvert;
			popup.SetGold(gold);
			popup.SetDescrKey(descrKey);
			popup.StartAnimation();
			popup.onClose = onClose;
        } else {
            Debug.Log("BuyGoldScreenNew not found!");
        }
	}
	
	protected override void ManualStart() {
        InitButtons();
	}
	
    void SetLabels()
    {
        rubyCount.text = rubiesExchange + " [ruby]";
        goldCount.text = goldExchange + " [gold]";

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
		// Only whether descrKey is empty matters here. Any non-empty key shows the fixed
		// "YouNeedMoreGoldDescr2" text and grows the window from 280 to 500.
		if (string.IsNullOrEmpty(descrKey)) {
			NGUITools.SetActiveSelf(descr.gameObject, false);
			window.height = 280;
		} else {
			NGUITools.SetActiveSelf(descr.gameObject, true);
			UIUtils.Localize(descr, "YouNeedMoreGoldDescr2");
			window.height = 500;
		}
	}
	
	public void SetGold(int goldPrice) {
        // At least 1 gold is always bought. Example with ratio 20: price 250 and current gold 100
        // give diff 150, and 150/20 = 7.5 rounds up to 8 rubies and 160 gold. With current gold
        // 300, diff is 1 and the cost is 1 ruby.
        int diffGold = Math.Max(1, goldPrice - The.progress.GetCurrentGold());
		SetRubies((int)Mathf.Ceil(diffGold * 1f / The.rubySetup.RubiesToGoldRatio));
	}
	
	/// <summary>
	/// ManualStart calls this with no argument, so action stays null there.
	/// </summary>
	void InitButtons(Action action = null) {
		UIEventListener.Get(exchangeButton).onClick = delegate(GameObject go) {
			if (Integration.ConvertRubies(rubiesExchange)) {
				if (onConvert == null) {
					// Recomputes goldExchange's formula from the current rubiesExchange.
					string message = string.Format(Localization.Get("GotGold"), rubiesExchange * The.rubySetup.RubiesToGoldRatio);
					SmallItemPopup.ShowPopup(IconsHelper.Get(Icons.Gold, IconSize.Normal), message, delegate { 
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
