using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's rubies, lives and bought account states, kept in PlayerPrefs. Lives refill one a
/// period (shorter while a fast refill event runs) up to MaxLives; unlimited lives are a time
/// in seconds during which a won level gives no life back.
/// </summary>
public static class Wealth
{
	public const int MaxLives = 5;
	private const int LifeSeconds = 1800;
	private const int FastLifeSeconds = 600;
	private const string RefillKey = "WealthLifeRefillFrom";

	/// <summary>
	/// The stored amount of each type; for UNLIMITED_LIVES the Unix second they end.
	/// </summary>
	public static Dictionary<WealthType, int> playerWealth;

	/// <summary>
	/// Reads the wealth from PlayerPrefs; a new player has full lives.
	/// </summary>
	public static void Init()
	{
		playerWealth = new Dictionary<WealthType, int>();
		foreach (WealthType type in Enum.GetValues(typeof(WealthType)))
		{
			playerWealth[type] = PlayerPrefs.GetInt("Wealth" + type, type == WealthType.LIVES ? MaxLives : 0);
		}
	}

	public static void OnAuthorized()
	{
		CheckAndGiveLives();
		IntegrationCallbacks.OnRubiesChanged();
	}

	/// <summary>
	/// For UNLIMITED_LIVES, the seconds left.
	/// </summary>
	public static int Get(WealthType type)
	{
		if (playerWealth == null)
		{
			Init();
		}

		return type == WealthType.UNLIMITED_LIVES ? Math.Max(0, playerWealth[type] - Now()) : playerWealth[type];
	}

	/// <summary>
	/// Takes the amount only when there is enough.
	/// </summary>
	public static bool Consume(WealthType type, int amount, TransactionType reason)
	{
		if (Get(type) < amount)
		{
			return false;
		}

		Set(type, Get(type) - amount, reason);
		return true;
	}

	/// <summary>
	/// For UNLIMITED_LIVES the amount is seconds, added to the time left.
	/// </summary>
	public static void Add(WealthType type, int amount, TransactionType reason)
	{
		Set(type, Get(type) + amount, reason);
	}

	/// <summary>
	/// A won level gives back the life it cost, up to MaxLives.
	/// </summary>
	public static void ReturnLife()
	{
		if (Get(WealthType.LIVES) < MaxLives && Get(WealthType.UNLIMITED_LIVES) == 0)
		{
			Add(WealthType.LIVES, 1, TransactionType.ReturnLife);
		}
	}

	/// <summary>
	/// Adds the lives refilled since the refill began; the rest of a period carries over.
	/// </summary>
	public static void CheckAndGiveLives()
	{
		int lives = Get(WealthType.LIVES);
		if (lives >= MaxLives)
		{
			return;
		}

		if (!PlayerPrefs.HasKey(RefillKey))
		{
			PlayerPrefs.SetInt(RefillKey, Now());
		}

		int from = PlayerPrefs.GetInt(RefillKey);
		int gained = Math.Min(MaxLives - lives, (Now() - from) / LifePeriod());
		if (gained > 0)
		{
			PlayerPrefs.SetInt(RefillKey, from + gained * LifePeriod());
			Set(WealthType.LIVES, lives + gained, TransactionType.Refill);
		}
	}

	public static void CheckCurrentIncome()
	{
		if (playerWealth != null)
		{
			CheckAndGiveLives();
		}
	}

	public static int SecondsUntilLivesFull()
	{
		int lives = Get(WealthType.LIVES);
		return lives >= MaxLives ? 0 : PlayerPrefs.GetInt(RefillKey, Now()) + (MaxLives - lives) * LifePeriod() - Now();
	}

	public static bool IsPremiumAccount()
	{
		return Get(WealthType.PREMIUM) > 0;
	}

	public static bool IsNoAdsAccount()
	{
		return IsPremiumAccount() || Get(WealthType.NO_ADS) > 0;
	}

	private static int LifePeriod()
	{
		return Integration.FastRefillActive() ? FastLifeSeconds : LifeSeconds;
	}

	private static int Now()
	{
		return Utils.GetUnixTime();
	}

	/// <summary>
	/// Stores a new amount; lives dropping from full start the refill, full lives end it.
	/// </summary>
	private static void Set(WealthType type, int value, TransactionType reason)
	{
		int old = Get(type);
		if (type == WealthType.UNLIMITED_LIVES)
		{
			value += Now();
		}
		else if (type == WealthType.LIVES && value >= MaxLives)
		{
			PlayerPrefs.DeleteKey(RefillKey);
		}
		else if (type == WealthType.LIVES && old >= MaxLives)
		{
			PlayerPrefs.SetInt(RefillKey, Now());
		}

		playerWealth[type] = value;
		PlayerPrefs.SetInt("Wealth" + type, value);
		PlayerPrefs.Save();
		StatisticCollector.SendEventHit("Wealth", type.ToString(), reason.ToString(), Get(type) - old);

		if (type == WealthType.RUBIES)
		{
			IntegrationCallbacks.OnRubiesChanged();
		}
		else if (type == WealthType.LIVES && value > old)
		{
			IntegrationCallbacks.OnLiveGained();
		}
	}
}

public enum WealthType
{
	RUBIES,
	LIVES,
	UNLIMITED_LIVES,
	PREMIUM,
	NO_ADS
}

public enum TransactionType
{
	ConvertRubies,
	ConvertRubiesWithBonus,
	PurchaseStars,
	Reward,
	Purchase,
	Refill,
	ReturnLife
}
