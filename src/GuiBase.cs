using System;
using System.Collections.Generic;
using UnityEngine;

public enum ResourceType
{
	Ruby,
	Gold,
	Star,
	Mail,
	Friends,
	Campaigns,
}

/// <summary>
/// Popups the game asks its host to show.
/// </summary>
public enum PopupKind
{
}

/// <summary>
/// The game's GUI entry points: the popup parent, screen size, gift popups, resource listeners, the
/// input blocker and the progress display.
/// </summary>
public static class GuiBase
{
	/// <summary>
	/// Gift types whose popup has been shown since the list was last cleared.
	/// </summary>
	public static List<GiftType> shownGiftPopupsList = new List<GiftType>();

	/// <summary>
	/// Height of the GUI in its own pixels; the width follows the screen's shape.
	/// </summary>
	internal const int GuiHeight = 768;

	private static GameObject popupParent;

	public static GameObject GetPopupParent()
	{
		if (popupParent == null)
		{
			popupParent = new GameObject("Popups");
		}
		return popupParent;
	}

	/// <summary>
	/// Recomputes the GUI width that ScreenSizeListener matches popups against.
	/// </summary>
	public static void ResizeScreen()
	{
		ScreenSizeListener.width = Screen.height > 0 ? Screen.width * GuiHeight / Screen.height : Screen.width;
		Debug.Log("GUI size: " + ScreenSizeListener.width + "x" + GuiHeight);
	}

	/// <summary>
	/// Opens the popup for the gift's type and calls onDone once it closes. A type already in
	/// shownGiftPopupsList opens nothing, and onDone runs on the next frame.
	/// </summary>
	public static void GiftResponsePopups(GiftResponse gift, List<GiftResponse> gifts, Action onDone)
	{
		if (shownGiftPopupsList.Contains(gift.type))
		{
			Debug.Log("Gift popup already shown: " + gift.type);
			CountDown next = GetPopupParent().AddComponent<CountDown>();
			next.SetTimer(0, 0);
			next.action = () =>
			{
				UnityEngine.Object.Destroy(next);
				if (onDone != null) onDone();
			};
			return;
		}
		shownGiftPopupsList.Add(gift.type);
		switch (gift.type)
		{
			case GiftType.LIFE:
				ReceivedGiftPopup.ShowPopup(gift, gifts, gift.type, onDone);
				break;
			case GiftType.UNLOCK_ACCEPTED:
				ReceivedKeyPopup.ShowPopup(gift, gifts, gift.type, onDone);
				break;
			case GiftType.GIFT:
				RequestGiftPopup.ShowPopup(gift, gifts, gift.type, onDone);
				break;
			case GiftType.UNLOCK:
				RequestKeyPopup.ShowPopup(gift, gifts, gift.type, onDone);
				break;
		}
	}

	/// <summary>
	/// Tells the popups showing that a resource changed: each one rereads it in its UpdateResources
	/// or UpdateRubiesAndFriends method.
	/// </summary>
	public static void UpdateResourceListeners(ResourceType type, string reason)
	{
		Debug.Log("Resource changed: " + type + " (" + reason + ")");
		foreach (IngamePopup popup in GetPopupParent().GetComponentsInChildren<IngamePopup>())
		{
			popup.SendMessage("UpdateResources", SendMessageOptions.DontRequireReceiver);
			popup.SendMessage("UpdateRubiesAndFriends", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Puts the input blocker over the whole GUI, e.g. while a video ad plays.
	/// </summary>
	public static void SetBlockedScreen()
	{
		NGUITools.SetActive(GuiBasePrefabs.Blocker(), true);
	}

	public static void SetUnBlockedScreen()
	{
		NGUITools.SetActive(GuiBasePrefabs.Blocker(), false);
	}

	/// <summary>
	/// The house ads show the studio's other games.
	/// </summary>
	public static void ShowBigHouseAds()
	{
		MoreGamesPopup.ShowPopup();
	}

	public static void ShowProgress()
	{
		SetProgress(0f);
	}

	/// <summary>
	/// Shows the progress (0 to 1) as a percentage.
	/// </summary>
	public static void SetProgress(float progress)
	{
		UILabel label = GuiBasePrefabs.Progress();
		NGUITools.SetActive(label.gameObject, true);
		label.text = Mathf.RoundToInt(progress * 100) + "%";
	}

	public static void HideProgress()
	{
		NGUITools.SetActive(GuiBasePrefabs.Progress().gameObject, false);
	}
}
