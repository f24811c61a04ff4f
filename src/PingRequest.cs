/// <summary>
/// The periodic ping; the server answers with what it queued for the player (P).
/// </summary>
public class PingRequest : AbstractRequest
{
	public static PingRequest GetPingRequest()
	{
		return new PingRequest();
	}
}
