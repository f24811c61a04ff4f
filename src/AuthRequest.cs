/// <summary>
/// Logs in to the game's server with an account id of a platform (the device, a partner network
/// or a test account); the server makes the account on its first login.
/// </summary>
public class AuthRequest : AbstractRequest
{
	public string id;
	public string platform;

	public AuthRequest(string id, string platform)
	{
		this.id = id;
		this.platform = platform;
	}
}
