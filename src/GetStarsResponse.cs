using System.Collections.Generic;
using Boomlagoon.JSON;
using LitJson;

/// <summary>
/// The stars the server keeps for the player's won levels, by campaign and level index.
/// </summary>
public class GetStarsResponse : JsonObject
{
	public Dictionary<Campaign, Dictionary<int, int>> stars = new Dictionary<Campaign, Dictionary<int, int>>();

	public static GetStarsResponse Deserialize(JsonData data)
	{
		return (GetStarsResponse)Read(data, typeof(GetStarsResponse));
	}
}
