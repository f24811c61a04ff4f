using System;
using UnityEngine;

/// <summary>
/// The invite button of the friend events: invites through the partner's network and tells the
/// listeners that the invited state changed.
/// </summary>
public class InviteEventButton : MonoBehaviour
{
	public static event Action onChangeState;

	private void OnClick()
	{
		Friends.InviteFriendsSocialNetwork();
		if (onChangeState != null) onChangeState();
	}
}
