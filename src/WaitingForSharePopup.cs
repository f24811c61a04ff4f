/*
 * Keeps one static WaitingForSharePopup, fetched on the first show. Both showing it and
 * CloseShareInfoPopup also close any open PopupBlockedPopup.
 */
using UnityEngine;
using System;

public class WaitingForSharePopup : IngamePopup {

	/// <summary>
	/// Set on the first ShowPopup and reused on later shows.
	/// </summary>
	public static WaitingForSharePopup popup;

	public static void ShowPopup(Action onClose = null) {
		if (popup == null) {
			popup =PrefabLibrary.GetPreloadedPopup(typeof(WaitingForSharePopup)) as WaitingForSharePopup;
		}
		Debug.Log("OpenShareInfoPopup popup");
		if (PopupBlockedPopup.popupBlockedPopup != null) {
			PopupBlockedPopup.popupBlockedPopup.Close();
		}
		popup.onClose = onClose;
		popup.StartAnimation();
	}
	
	public static void CloseShareInfoPopup() {
		if (popup != null) {
			popup.Close();
		}
		if (PopupBlockedPopup.popupBlockedPopup != null) {
			PopupBlockedPopup.popupBlockedPopup.Close();
		}
	}
}
