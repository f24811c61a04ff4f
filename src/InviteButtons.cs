using System;
using UnityEngine;

/// <summary>
/// A popup's invite button: runs the invite, and is enabled only while the partner has friends.
/// </summary>
public class InviteButtons : MonoBehaviour
{
	public UIButton inviteButton;

	/// <summary>
	/// Puts the invite buttons on go, around the given button.
	/// </summary>
	public static InviteButtons Generate(GameObject go, UIButton button, Action invite)
	{
		InviteButtons buttons = go.AddComponent<InviteButtons>();
		buttons.inviteButton = button;
		buttons.SyncInviteButton(invite);
		return buttons;
	}

	public void SyncInviteButton(Action invite)
	{
		EventDelegate.Set(inviteButton.onClick, () => invite());
		UIUtils.SetEnabled(inviteButton, Friends.IsFriendsSupported());
	}

	public void SetAutoFocus(IngamePopup popup)
	{
		if (popup.AutoFocusButton != null) popup.AutoFocusButton.Set(inviteButton.gameObject);
	}
}
