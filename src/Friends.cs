using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's friends (from the server), the gifts delivered by pings and the friends whose
/// keys can unlock a level (those who accepted an unlock request).
/// </summary>
public static class Friends
{
	public static List<FriendInfo> friends = new List<FriendInfo>();
	public static List<GiftResponse> currentGifts = new List<GiftResponse>();
	private static readonly List<FriendInfo> friendsKeys = new List<FriendInfo>();

	public static void AddGifts(List<GiftResponse> gifts)
	{
		currentGifts.AddRange(gifts);
		GuiBase.UpdateResourceListeners(ResourceType.Mail, "Friends.AddGifts");
	}

	public static int GiftCount()
	{
		return currentGifts.Count;
	}

	public static GiftResponse GetFirstGift()
	{
		return currentGifts.Count > 0 ? currentGifts[0] : null;
	}

	public static void RemoveFirstGift()
	{
		if (currentGifts.Count > 0)
		{
			currentGifts.RemoveAt(0);
		}
	}

	public static void UpdateFriends(List<FriendInfo> list)
	{
		friends = list;
		IntegrationCallbacks.OnFriendsReceived();
	}

	/// <summary>
	/// Reads the player's friends from the server.
	/// </summary>
	public static void StartFriendsRequest()
	{
		Server.SendPostRequest(SyncFriendsRequest.CreateSyncFriendsRequest(null), request =>
		{
			GetFriendsResponse response = WWWRequestEncoder.DecodeResponse(request, GetFriendsResponse.Deserialize);
			if (response != null && response.friends != null)
			{
				UpdateFriends(response.friends);
			}
		});
	}

	/// <summary>
	/// Friends come with a partner network login, or always when fake friends are forced.
	/// </summary>
	public static bool IsFriendsSupported()
	{
		return The.setup.fakeFriendsForced || Auth.HasLogedInWithPartner();
	}

	/// <summary>
	/// Null without friends support; else the friends not invited within InviteOnceInDays.
	/// </summary>
	public static List<FriendInfo> GetInvitableFriends()
	{
		return IsFriendsSupported() ? friends.FindAll(friend => The.progress.CanInvite(friend.id)) : null;
	}

	/// <summary>
	/// The invites are kept in the save, so a friend is asked again only after InviteOnceInDays.
	/// </summary>
	public static void InviteFriendsFromList(List<FriendInfo> list)
	{
		foreach (FriendInfo friend in list)
		{
			The.progress.InvitedFriends[friend.id] = new FriendInvitation { invitedOn = DateTime.Now.Ticks };
			StatisticCollector.SendEventHit("Friends", "Invite", friend.id, -1);
		}

		Saves.SaveProgress();
	}

	/// <summary>
	/// The network's own invite needs a partner login; without one it is only recorded.
	/// </summary>
	public static void InviteFriendsSocialNetwork()
	{
		PartnerKind partner = Auth.GetAuthorizationInfo().GetPartnerKind();
		StatisticCollector.SendEventHit("Friends", "InviteSocialNetwork", partner.ToString(), -1);
		if (partner == PartnerKind.None)
		{
			Debug.Log("No partner network to invite friends from");
		}
	}

	public static List<FriendInfo> ListFriendsKeys()
	{
		return friendsKeys;
	}

	public static void ClearFriendsKeys()
	{
		friendsKeys.Clear();
	}

	/// <summary>
	/// A friend who accepted an unlock request gives a key; a friend not in the list is added by
	/// the gift's id and name.
	/// </summary>
	public static void AddFriendKey(GiftResponse gift)
	{
		FriendInfo friend = friends.Find(f => f.id == gift.fromId);
		friendsKeys.Add(friend ?? new FriendInfo { id = gift.fromId, name = gift.fromName });
	}
}
