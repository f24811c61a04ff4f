/*
 * Shows the preloaded tutorial popup with an optional onClose callback. On each show it hands its
 * tutorial GameObjects to the ScrollToggleList and closes the popup when the list reports it has
 * finished.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class TutorialPopup : IngamePopup {

    public ScrollToggleList toggleList;
    public List<GameObject> tutorials;

    public static bool PopupExists() {
        return PrefabLibrary.PopupExists(typeof(TutorialPopup));
    }

    public static void ShowPopup(Action onClose = null) {
		TutorialPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(TutorialPopup)) as TutorialPopup;
		popup.onClose = onClose;
        popup.InitTutorials();
		popup.StartAnimation();
    }

	private void InitTutorials() {
		if (toggleList != null) {
            toggleList.Add(tutorials);
            toggleList.onFinished = Close;
        } else {
            Debug.LogError("No toggles for this popup found :(");
        }
	}
}
