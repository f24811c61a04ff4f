/// <summary>
/// The server's account id and session of a login; as the authorization info, the partner network
/// remembered.
/// </summary>
public class LoginToken
{
	public string uid;
	public string session;
	public PartnerKind partner;

	public PartnerKind GetPartnerKind()
	{
		return partner;
	}
}
