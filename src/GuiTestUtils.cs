using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Sample data and callbacks for the popup test screen: the callbacks log what the services
/// report, the Get* methods make random data for the popups.
/// </summary>
public static class GuiTestUtils
{
	public static void OnProgressReady()
	{
		Debug.Log("Test: progress ready, gold " + The.progress.GetCurrentGold());
	}

	public static void OnLoginFailed(string error)
	{
		Debug.LogWarning("Test: login failed: " + error);
	}

	public static void OnConnectionFailed(string error)
	{
		Debug.LogWarning("Test: connection failed: " + error);
	}

	public static void OnLoadFromBackup()
	{
		Debug.Log("Test: save loaded from backup");
	}

	public static void OnFriendsReceived()
	{
		Debug.Log("Test: friends received: " + Friends.friends.Count);
		GuiBase.UpdateResourceListeners(ResourceType.Friends, "GuiTestUtils.OnFriendsReceived");
	}

	public static void OnPaymentSystemInit()
	{
		Debug.Log("Test: payment system ready: " + The.paymentService.GetType().Name);
	}

	/// <summary>
	/// Shows every login popup's buttons for the login state now.
	/// </summary>
	public static void SyncAllLoginButtons()
	{
		foreach (LoginButtons buttons in UnityEngine.Object.FindObjectsOfType<LoginButtons>())
		{
			buttons.Sync();
		}
	}

	/// <summary>
	/// Shows the login bonuses, each in its bonus popup, and then the gifts one after another.
	/// </summary>
	public static void ShowGiftsAndBonusesPopup()
	{
		GlobalLogic.ShowGiftsAndBonusesPopup();
	}

	public static GameLogicAbstract GenerateRandomGameLogic()
	{
		return new GameLogic
		{
			score = (pint)Random.Range(100, 100000),
			completedInMoves = Random.Range(1, 50),
			completedInTime = Random.Range(10, 300),
		};
	}

	/// <summary>
	/// A random level of the loaded campaigns.
	/// </summary>
	public static LevelConfigAbstract GetDevLevel()
	{
		List<LevelConfigAbstract> levels = The.campaigns.GetAllLevels().ToList();
		return levels[Random.Range(0, levels.Count)];
	}

	public static Bonus GetRandomBonus()
	{
		return new Bonus { kind = RandomValue<BonusKind>(), amount = Random.Range(1, 10) };
	}

	public static Bonus GetRandomDailyBonus()
	{
		return GetRandomBonus();
	}

	/// <summary>
	/// One to three gifts of each type from random friends, in random order.
	/// </summary>
	public static List<GiftResponse> GetRandomGifts()
	{
		List<GiftResponse> gifts = new List<GiftResponse>();
		foreach (GiftType type in Enum.GetValues(typeof(GiftType)))
		{
			for (int i = Random.Range(1, 4); i > 0; i--)
			{
				gifts.Insert(Random.Range(0, gifts.Count + 1), NewGift(type));
			}
		}
		return gifts;
	}

	/// <summary>
	/// A random gift of the type from the list, or a new one when it has none.
	/// </summary>
	public static GiftResponse GetRandomGiftResponse(List<GiftResponse> gifts, GiftType type)
	{
		List<GiftResponse> ofType = gifts.FindAll(g => g.type == type);
		return ofType.Count > 0 ? ofType[Random.Range(0, ofType.Count)] : NewGift(type);
	}

	private static GiftResponse NewGift(GiftType type)
	{
		FriendInfo friend = FriendsTest.GetRandomFriendInfo();
		return new GiftResponse { type = type, fromId = friend.id, fromName = friend.name };
	}

	/// <summary>
	/// An offer naming two random ruby packs, with one to three rewards.
	/// </summary>
	public static OfferData GetRandomSpecialOffer()
	{
		OfferData offer = new OfferData
		{
			originProductId = (PurchaseKind)Random.Range((int)PurchaseKind.Rubies1, (int)PurchaseKind.Rubies5 + 1),
			targetProductId = (PurchaseKind)Random.Range((int)PurchaseKind.Rubies1, (int)PurchaseKind.Rubies5 + 1),
		};
		for (int i = Random.Range(1, 4); i > 0; i--)
		{
			offer.rewards.Add(new Reward { rewardType = RandomValue<RewardType>(), amount = Random.Range(1, 20) });
		}
		return offer;
	}

	/// <summary>
	/// The time left of an offer that ends 1 to 10 minutes from now.
	/// </summary>
	public static Func<float> GetRandomSpecialOfferDuration()
	{
		float end = Time.time + Random.Range(60, 600);
		return () => end - Time.time;
	}

	public static SpellKind GetRandomSpellKind()
	{
		SpellKind[] kinds = ((SpellKind[])Enum.GetValues(typeof(SpellKind))).Where(k => k != SpellKind.None).ToArray();
		return kinds[Random.Range(0, kinds.Length)];
	}

	private static T RandomValue<T>()
	{
		Array values = Enum.GetValues(typeof(T));
		return (T)values.GetValue(Random.Range(0, values.Length));
	}
}
