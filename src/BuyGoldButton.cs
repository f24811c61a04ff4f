/*
 * Gold pack button that stays inert until SetPack is called. A click then converts rubies into
 * that pack and either shows a gold reward message or hands control to the popup's onConvert, and
 * after that the popup closes. A failed conversion opens BuyScreenNew instead.
 */
using UnityEngine;

public class BuyGoldButton : SimpleButton {

	GoldPackConfig pack;
	BuyGoldBigScreenNew parentPopup;
	
	public void SetPack(BuyGoldBigScreenNew buyGoldBigScreenNew, GoldPackConfig newPack) {
		parentPopup = buyGoldBigScreenNew;
		pack = newPack;
	}
	
	void OnClick() {
		if (pack != null) {
			BuyGoldForRubies(pack.Pack);
		}
	}

	private void BuyGoldForRubies(GoldPack goldKey) {
		if (Integration.ConvertRubiesToGold(goldKey)) {
			if (parentPopup.onConvert == null) {
				string message = string.Format(Localization.Get("GotGold"), The.rubySetup.GetGoldExchangeRate(goldKey).Gold);
				SmallItemPopup.ShowPopup(IconsHelper.Get(Icons.Gold, IconSize.Normal), message, parentPopup.Close);
			} else {
				parentPopup.onConvert();
				parentPopup.Close();
			}
		} else {
			BuyScreenNew.ShowPopup(null);
		}
	}
}
