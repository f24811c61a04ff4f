using System.Collections.Generic;
using LitJson;

/// <summary>
/// The server's answer to a ping: bonuses and gifts queued for the player and the statistics
/// signal level (sl, 0 for no change).
/// </summary>
public class P
{
	public List<Bonus> bonuses;
	public List<GiftResponse> gifts;
	public int sl;

	public static P Deserialize(JsonData data)
	{
		return Utils.FromJson<P>(data);
	}
}
