/// <summary>
/// A gift or request from a friend, delivered with a ping.
/// </summary>
public class GiftResponse
{
	public GiftType type;
	public string fromId;
	public string fromName;
}

public enum GiftType
{
	GIFT,
	LIFE,
	UNLOCK,
	UNLOCK_ACCEPTED
}
