using System.Collections.Generic;
using LitJson;

/// <summary>
/// What the server answers to a login: the session token and the bonuses waiting for the player.
/// </summary>
public class LoginData
{
	public LoginToken token;
	public List<Bonus> bonuses = new List<Bonus>();

	public LoginData()
	{
	}

	public LoginData(LoginToken token)
	{
		this.token = token;
	}

	public static LoginData Deserialize(JsonData data)
	{
		return Utils.FromJson<LoginData>(data);
	}
}
