using System.Collections.Generic;

/// <summary>
/// The rewards for inviting friends: each bonus is earned once the player has invited its count
/// of friends.
/// </summary>
public static class FriendEventSetup
{
	public class Config
	{
		public int friendCount;

		public Config(int count)
		{
			friendCount = count;
		}

		public bool ConditionCompleted()
		{
			return The.progress.GetInvitedFriendsCount() >= friendCount;
		}
	}

	private static readonly Dictionary<BonusKind, Config> configs = new Dictionary<BonusKind, Config>
	{
		{ BonusKind.Gold, new Config(1) },
		{ BonusKind.Ruby, new Config(5) },
		{ BonusKind.Life, new Config(10) },
	};

	public static Dictionary<BonusKind, Config> GetEventConfigs()
	{
		return configs;
	}
}
