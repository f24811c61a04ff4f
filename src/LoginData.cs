using System.Collections.Generic;
using Boomlagoon.JSON;
using LitJson;

/// <summary>
/// What the server answers to a login: the session token and the bonuses waiting for the player.
/// </summary>
public class LoginData : JsonObject
{
	public LoginToken token;
	public List<Bonus> bonuses = new List<Bonus>();

	private LoginData()
	{
	}

	public LoginData(LoginToken token)
	{
		this.token = token;
	}

	public static LoginData Deserialize(JsonData data)
	{
		return (LoginData)Read(data, typeof(LoginData));
	}
}
