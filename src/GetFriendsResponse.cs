using System.Collections.Generic;
using LitJson;

/// <summary>
/// The player's friends on the server, with their level scores.
/// </summary>
public class GetFriendsResponse
{
	public List<FriendInfo> friends;

	public static GetFriendsResponse Deserialize(JsonData data)
	{
		return Utils.FromJson<GetFriendsResponse>(data);
	}
}
