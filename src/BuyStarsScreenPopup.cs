/*
 * Star-pack variant of BuyGoldBigScreenNew that works on plain GameObjects. ManualStart fills each
 * button from the StarsExchangeRates entry at the same index and hides it, and the staggered
 * entrance then shows the buttons. When the last fade ends, AddActions makes each button buy its
 * entry's Key through Integration.ConvertRubiestoStarsWithBonus. Each entry's Value is shown as
 * the ruby price, and its Key is split into a base amount and a bonus for display. Success shows a
 * stars message and closes, or calls onConvert and closes; failure opens BuyScreenNew.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuyStarsScreenPopup : IngamePopup {

	public List<GameObject> buyGold;
	public GameObject animButton;
	public Action onConvert;
	float delay = 0.1f;
	float animTime = 0.3f;
	UITweener.Method moveMethod = UITweener.Method.EaseOut;
	
	public static bool PopupExists() {
		return PrefabLibrary.PopupExists(typeof(BuyStarsScreenPopup));
	}
	
	public static void ShowPopup(Action onClose = null, Action onConvert = null) {
		if (PopupExists()) {
			BuyStarsScreenPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(BuyStarsScreenPopup)) as BuyStarsScreenPopup;
			popup.Prepare();
			popup.StartAnimation();
			popup.onClose = onClose;
			popup.onConvert = onConvert;
        } else {
            Debug.Log("BuyStarsScreenPopup not found!");
        }
	}

	void Prepare() {
		foreach (GameObject a in buyGold) {
			a.GetComponent<UIPanel>().alpha = 0f;
		}
	}
	
    protected override void ManualStart()
    {
        int counter = 0;
		while (counter < buyGold.Count)
        {
			GameObject button = buyGold[counter];
			KeyValuePair<int,int> pack = The.rubySetup.StarsExchangeRates[counter];
			NGUITools.SetActiveSelf(button, false);

			// The bonus is the part of Key above Value / StarToRubyRatio. Example with ratio 2:
			// Key 12 and Value 20 give bonus 12 - 10 = 2 and price 10, shown as "10" and "+2".
			int bonus = pack.Key - pack.Value / The.rubySetup.StarToRubyRatio;
			int price = pack.Key - (bonus > 0 ? bonus : 0);
			// With no surplus, the split still shows "+1": Key 10 and Value 20 give bonus 0, then
			// price 10 - 1 = 9 and bonus 1. In both cases price + bonus equals Key.
			if (bonus <= 0) {
				price += bonus - 1;
				bonus = 1;
			}

			Transform bonusButton = button.transform.FindChild("BonusButton");
			if (bonusButton != null) {
				if (bonus > 0) {
					Transform bonusLabel = bonusButton.FindChild("BonusLabel");
					bonusLabel.GetComponent<UILabel>().text = "+" + bonus + " [star]";
				} else {
					NGUITools.SetActiveSelf(bonusButton.gameObject, false);
				}
			} else {
                // A button without a BonusButton adds the bonus back into its price, so it shows
                // Key.
                price += bonus;
            }
			Transform money = button.transform.FindChild("Money");
			money.GetComponent<UILabel>().text = price + " [star]";

			Transform priceButton = button.transform.FindChild("PriceButton");
			Transform buttonLabel = priceButton.FindChild("ButtonLabel");
			buttonLabel.GetComponent<UILabel>().text = pack.Value + " [ruby]";
			
			// StarsExchangeRates must cover every index below buyGold.Count.
			counter++;
        }
		if (Application.isPlaying || !Application.isEditor) {
			UIEventListener.Get(animButton).onClick = delegate {
				InitButtons();
			};
		}
	}

	protected override void AfterStartAnimation() {
		InitButtons();
	}

	protected override void BeforeClose() {
		foreach (GameObject button in buyGold) {
			panels.Add(button.GetComponent<UIPanel>());
		}
	}

	void InitButtons() {
		if (Application.isPlaying || !Application.isEditor) {
			TweenAlpha last = null;
            int it = 0;
			foreach (GameObject btn in buyGold) {
				btn.GetComponent<UIPanel>().alpha = 0f;
				NGUITools.SetActiveSelf(btn, true);
				TweenPosition tweenP = TweenPosition.Begin(btn, animTime, btn.transform.localPosition);
				tweenP.from = new Vector3(0f, 0f, -10f);
				tweenP.method = moveMethod;
				tweenP.delay = delay * it;
				// alpha
				TweenAlpha tweenA = TweenAlpha.Begin(btn, animTime, 1f);
				tweenA.from = 0f;
				tweenA.delay = delay * it;
				last = tweenA;
                it++;
			}
			if (last != null) {
				EventDelegate.Set(last.onFinished, delegate {
                    AddActions();
                }, true);
			}
		}
	}
	
    void AddActions()
    {
		int btnIt = 0;
		while (btnIt < buyGold.Count)
        {
			GameObject button = buyGold[btnIt];
			// Key is copied into a local on each pass, so every click closure keeps its own value
			// instead of sharing btnIt.
			int starsKey = The.rubySetup.StarsExchangeRates[btnIt].Key;
			UIEventListener.Get(button).onClick = delegate {
				BuyStarsForRubies(starsKey);
			};
			btnIt++;
		}
	}

	private void BuyStarsForRubies(int starsKey) {
		if (Integration.ConvertRubiestoStarsWithBonus(starsKey)) {
			if (onConvert == null) {
				// The message reports Key, the full amount including the bonus.
				string message = string.Format(Localization.Get("GotStars"), starsKey);
				SmallItemPopup.ShowPopup(IconsHelper.Get(Icons.Star, IconSize.Normal), message, delegate { Close(); });
			} else {
				onConvert();
				Close();
			}
		} else {
			BuyScreenNew.ShowPopup(null);
		}
	}
}
