/*
 * Waits for the ruby balance to grow. ShowPopup records the current rubies on the first show, and
 * UpdateResources shows the gain and closes once the balance exceeds that record. BackToShop
 * closes the popup and opens BuyScreenNew.
 */
using System;
public class WaitingRubyPopup : IngamePopup
{
	public UIButton BackToShop;
	
	private int rubyCount;
	
	private static WaitingRubyPopup popup;
	
	public void SetRubies(int rubies) { rubyCount = rubies; }
	
	protected override void ManualAwake() {
		UnityEngine.Debug.LogError("WaitingRubyPopup is used without editing? Ask Halvorsen!");
		EventDelegate.Set(BackToShop.onClick, delegate
        {
			Close();
			BuyScreenNew.ShowPopup();
		});
	}
	
	public void UpdateResources() {
		// Example: a recorded 50 and a current 80 give a "GotRubies" message for 30 and close the
		// popup; no gain leaves it open.
		int diff = Wealth.Get(WealthType.RUBIES) - rubyCount;
		if (diff > 0) {
			string message = string.Format(Localization.Get("GotRubies"), diff);
			SmallItemPopup.ShowPopup(IconsHelper.Get(Icons.Ruby, IconSize.Normal), message);
			Close();
		}
	}
	
	public static void ShowPopup(Action onClose = null) {
		// If the static reference is already set, this only logs and does not show the popup
		// again.
		if (popup == null) {
			UnityEngine.Debug.Log("ShowWaitingRubyPopup - instantiating");
			popup = PrefabLibrary.GetPreloadedPopup(typeof(WaitingRubyPopup)) as WaitingRubyPopup;
			popup.SetRubies(Wealth.Get(WealthType.RUBIES));
			popup.onClose = onClose;
			popup.StartAnimation();
			return;
		}
		UnityEngine.Debug.Log("ShowWaitingRubyPopup - already exists");
	}
}
