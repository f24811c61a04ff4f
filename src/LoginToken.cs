using Boomlagoon.JSON;

/// <summary>
/// The server's account id and session of a login, with the partner network it was made with.
/// </summary>
public class LoginToken : JsonObject
{
	public string uid;
	public string session;
	public PartnerKind partner;

	public PartnerKind GetPartnerKind()
	{
		return partner;
	}
}
