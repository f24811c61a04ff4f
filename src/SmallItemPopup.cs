/*
 * Shows one item sprite with an optional header, a description, an optional confirm button and a
 * close button. Every ShowPopup overload ends in the full one, which fills the preloaded popup
 * through SetItem or, without the prefab, falls back to a ConfirmPopup with the description or
 * header text. SetItem hides parts that have no content and re-lays out the button grid.
 */
using System;
using UnityEngine;

public class SmallItemPopup : IngamePopup
{
    //HEADER
    public UILabel PopupName;

    //BODY
    public UILabel PopupDescr;
    public UISprite PopupItem;

    //BUTTONS
    public UIButton ConfirmButton;

    public UILabel ConfirmLabel;

    public UILabel CancelLabel;
    public UIButton CancelButton;

    public UIGrid ButtonGrid;

    public PanelHeader HeaderPanel;

    public void SetItem(string spriteName, string popupHeader, string popupDescr, string closeLabel, string confirmLabel, Action confirmAction)
    {
        PopupItem.spriteName = spriteName;
        PopupItem.MakePixelPerfect();
        // A header without a description moves into the description and the header is cleared. For
        // example ShowPopup(sprite, "Got it") ends with "Got it" as body text and the header panel
        // and name hidden.
        if (string.IsNullOrEmpty(popupDescr) && !string.IsNullOrEmpty(popupHeader))
        {
            popupDescr = popupHeader;
            popupHeader = string.Empty;
        }
        // An empty close label falls back to the localized Close text.
        if (string.IsNullOrEmpty(closeLabel))
        {
            closeLabel = Localization.Get("Close");
        }
        if (string.IsNullOrEmpty(popupHeader))
        {
            if (HeaderPanel != null)
            {
                NGUITools.SetActive(HeaderPanel.gameObject, false);
            }
            if (PopupName != null)
            {
                NGUITools.SetActive(PopupName.gameObject, false);
            }
        }
        if (PopupName != null)
        {
            PopupName.text = popupHeader;
        }
        if (PopupDescr != null)
        {
            PopupDescr.text = popupDescr;
        }
        if (ConfirmButton != null)
        {
            // The confirm button stays only with both a label and an action; clicking it cancels
            // the popup before running the action.
            if (!string.IsNullOrEmpty(confirmLabel) && confirmAction != null)
            {
                ConfirmLabel.text = confirmLabel;
                EventDelegate.Set(ConfirmButton.onClick,
                    () =>
                    {
                        Cancel();
                        if (confirmAction != null) confirmAction();
                    });
            }
            else
            {
                NGUITools.SetActive(ConfirmButton.gameObject, false);
            }
        }
        if (CancelLabel != null)
        {
            CancelLabel.text = closeLabel;
        }
        if (ButtonGrid != null)
        {
            // Repositions after the confirm button may have been hidden, so the remaining buttons
            // lay out again.
            ButtonGrid.Reposition();
        }
    }

    public static void ShowPopup(Icons icon, string headerText, System.Action onClose=null)
    {
        // Resolves the normal-size sprite name for the icon.
        ShowPopup(IconsHelper.Get(icon, IconSize.Normal), headerText, onClose);
    }

    public static void ShowPopup(string spriteName, string headerText, System.Action onClose = null)
    {
        // No description, confirm label or action: SetItem moves the header text into the body and
        // only the close button remains.
        ShowPopup(spriteName, headerText, string.Empty, string.Empty, null, Localization.Get("Close"), onClose);
    }

    public static void ShowPopup(string spriteName, string headerText, string popupDescr, string confirmLabel = "", Action confirmAction = null, string closeLabel = "", System.Action onClose=null)
    {
        if (PrefabLibrary.PopupExists(typeof(SmallItemPopup)))
        {
            var popup = PrefabLibrary.GetPreloadedPopup(typeof(SmallItemPopup)) as SmallItemPopup;
            popup.SetItem(spriteName, headerText, popupDescr, closeLabel, confirmLabel, confirmAction);
            popup.onClose = onClose;
            popup.StartAnimation();
        }
        else
        {
            Debug.LogError("SmallItemPopup not found! Showing simple popup!");
            // The fallback text is the description when present, else the header.
            if (string.IsNullOrEmpty(popupDescr))
            {
                ConfirmPopup.ShowPopup(headerText, confirmLabel, confirmAction, onClose);
            }
            else
            {
                ConfirmPopup.ShowPopup(popupDescr, confirmLabel, confirmAction, onClose);
            }
        }
    }
}
