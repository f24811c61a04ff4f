using System.Collections.Generic;
using Boomlagoon.JSON;
using LitJson;

/// <summary>
/// The player's friends on the server, with their level scores.
/// </summary>
public class GetFriendsResponse : JsonObject
{
	public List<FriendInfo> friends;

	public static GetFriendsResponse Deserialize(JsonData data)
	{
		return (GetFriendsResponse)Read(data, typeof(GetFriendsResponse));
	}
}
