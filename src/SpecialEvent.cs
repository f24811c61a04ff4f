using Boomlagoon.JSON;

/// <summary>
/// A special event from the server (or the built-in list), read by its "_t" type name; it runs
/// from startFrom to startTo (Unix milliseconds). An event with no end (startTo 0) never expires.
/// </summary>
public class SpecialEvent : JsonObject
{
	public int id;
	public SpecialEventType eventType;
	public string place;
	public long startFrom;
	public long startTo;

	public bool NotStarted()
	{
		return Utils.UnixTimeMillis() < startFrom;
	}

	public bool Expired()
	{
		return startTo != 0 && Utils.UnixTimeMillis() > startTo;
	}

	public bool Active()
	{
		return !NotStarted() && !Expired();
	}
}

public enum SpecialEventType
{
	FAST_REFILL,
	ITEM_BONUS,
	SALE_POPUP,
	VIDEO_AD
}
