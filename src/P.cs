using System.Collections.Generic;
using Boomlagoon.JSON;
using LitJson;

/// <summary>
/// The server's answer to a ping: bonuses and gifts queued for the player and the statistics
/// signal level (sl, 0 for no change).
/// </summary>
public class P : JsonObject
{
	public List<Bonus> bonuses;
	public List<GiftResponse> gifts;
	public int sl;

	public static P Deserialize(JsonData data)
	{
		return (P)Read(data, typeof(P));
	}
}
