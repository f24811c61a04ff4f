using System.Collections.Generic;
using LitJson;

/// <summary>
/// The stars the server keeps for the player's won levels, by campaign and level index.
/// </summary>
public class GetStarsResponse
{
	public Dictionary<Campaign, Dictionary<int, int>> stars = new Dictionary<Campaign, Dictionary<int, int>>();

	public static GetStarsResponse Deserialize(JsonData data)
	{
		return Utils.FromJson<GetStarsResponse>(data);
	}
}
