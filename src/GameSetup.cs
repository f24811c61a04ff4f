/// <summary>
/// The game's setup, from the "setup" part of settings.json: the lobby list's URL and the default
/// server address (their {0} is the serverPort setting), the stars a level can give and the like.
/// </summary>
public class GameSetup
{
	public string LobbyServersUrl;
	public string LobbyServerAddress;
	public bool fakeFriendsForced;
	public int levelOfStatistic;
	public int maxStars;
	private bool premiumAndAdsPopup;

	public bool ShowPremiumAndAdsPopup()
	{
		return premiumAndAdsPopup;
	}
}
