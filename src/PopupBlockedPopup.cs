/*
 * Shows a notice that a browser blocked a popup, closing any open waiting-for-share popup first.
 * The preloaded instance is looked up once and cached in the static field, and the browser name is
 * only logged.
 */
using UnityEngine;

public class PopupBlockedPopup : IngamePopup
{
    public static PopupBlockedPopup popupBlockedPopup;

    public static void ShowPopup(string browserName)
    {
        if (popupBlockedPopup == null)
        {
            popupBlockedPopup = PrefabLibrary.GetPreloadedPopup(typeof(PopupBlockedPopup)) as PopupBlockedPopup;
        }
        Debug.Log("Blocked popup at:" + browserName);
        if (WaitingForSharePopup.popup != null)
        {
            WaitingForSharePopup.popup.Close();
        }
        popupBlockedPopup.StartAnimation();
    }
}
