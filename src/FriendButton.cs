using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A friend's entry: name, picture, a checkbox and an invite button, each optional on the prefab.
/// </summary>
public class FriendButton : MonoBehaviour
{
	public UILabel nameLabel;
	public UI2DSprite picture;
	public UIToggle checkbox;
	public UIButton inviteButton;

	public int slotNumber;
	internal FriendInfo friendInfo;

	private MonsterKind monsterKind;
	private Action<FriendInfo, bool> onChecked;
	private Action<FriendInfo> onInvite;

	internal void CheckboxCallback(Action<FriendInfo, bool> callback)
	{
		onChecked = callback;
	}

	internal void InviteCallback(Action<FriendInfo> callback)
	{
		onInvite = callback;
	}

	/// <summary>
	/// The picture is sized width x height; ManualStart shows the monster's image on it.
	/// </summary>
	internal void SetFriendInfo(FriendInfo info, MonsterKind kind, int width, int height)
	{
		friendInfo = info;
		monsterKind = kind;
		if (picture != null)
		{
			picture.width = width;
			picture.height = height;
		}
	}

	/// <summary>
	/// Shows the friend and wires the checkbox and the invite button to the callbacks.
	/// </summary>
	internal void ManualStart()
	{
		if (nameLabel != null) nameLabel.text = friendInfo.name;
		if (picture != null) VersusImages.SetTexture(picture, ref monsterKind, VersusImageKind.Small);
		if (checkbox != null)
		{
			EventDelegate.Set(checkbox.onChange, () =>
			{
				if (onChecked != null) onChecked(friendInfo, checkbox.value);
			});
		}
		if (inviteButton != null)
		{
			EventDelegate.Set(inviteButton.onClick, () =>
			{
				if (onInvite != null) onInvite(friendInfo);
			});
		}
	}

	internal void SetCheckboxChecked(bool value)
	{
		if (checkbox != null) checkbox.value = value;
	}

	/// <summary>
	/// Checks the box when the friend is in the list, unchecks it otherwise.
	/// </summary>
	internal void CheckboxCheck(List<FriendInfo> checkedFriends)
	{
		SetCheckboxChecked(checkedFriends.Contains(friendInfo));
	}
}
