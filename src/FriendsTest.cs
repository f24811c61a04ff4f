using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Made-up friends for the popup test screen.
/// </summary>
public static class FriendsTest
{
	private static readonly string[] Names = { "Anna", "Ben", "Clara", "David", "Eva", "Frank", "Greta", "Hugo", "Ida", "Jonas" };

	public static FriendInfo GetRandomFriendInfo()
	{
		int n = Random.Range(0, 1000);
		return new FriendInfo { id = "test" + n, name = Names[n % Names.Length] + " " + n };
	}

	/// <summary>
	/// From 1 to 25 friends.
	/// </summary>
	public static List<FriendInfo> GetRandomFriendInfos()
	{
		List<FriendInfo> list = new List<FriendInfo>();
		int count = Random.Range(1, 26);
		for (int i = 0; i < count; i++)
		{
			list.Add(GetRandomFriendInfo());
		}
		return list;
	}
}
