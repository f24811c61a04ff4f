/*
 * Shows the preloaded NotEnoughGoldPopup with an optional onClose callback, set before the
 * animation starts. If the prefab is absent, it only logs.
 */
using System;

public class NotEnoughGoldPopup : IngamePopup
{
	public static bool PopupExists() {
		return PrefabLibrary.PopupExists(typeof(NotEnoughGoldPopup));
    }
    
	public static void ShowPopup(Action onClose = null) {
        if (PopupExists()) {
			NotEnoughGoldPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(NotEnoughGoldPopup)) as NotEnoughGoldPopup;
			popup.onClose = onClose;
			popup.StartAnimation();
        } else {
            UnityEngine.Debug.Log("NotEnoughGoldPopup not found!");
        }
	}
}
