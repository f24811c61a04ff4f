using System;
using LitJson;

public enum GameKind
{
	Campaign,
	Auto
}

/// <summary>
/// The game's global state and its setups. The setups come from settings.json beside the game
/// (the server's port from GAMESERVER_PORT when set, as for the server), the levels from
/// levels.json.
/// </summary>
public static class The
{
	public static ProgressAbstract progress;
	public static Campaigns campaigns = new Campaigns();
	public static CampaignSetup campaignSetup = new CampaignSetup();
	public static GameSetup setup;
	public static GameConfig config;
	public static SpellSetup spellSetup;
	public static RubySetup rubySetup;
	public static GameKind gameKind = GameKind.Campaign;
	public static GameLogic gameLogic;
	public static GameLogicAbstract gameLogicAbstract;
	public static LevelConfigAbstract levelAbstract;
	public static LanguageSetup languageSetup = new LanguageSetup();
	public static PartnerSetup partnerSetup = new PartnerSetup();
	public static PaymentServiceAbstract paymentService;

	static The()
	{
		JsonData settings = JsonMapper.ToObject(Utils.ReadDataFile("settings.json"));
		int port;
		if (!int.TryParse(Environment.GetEnvironmentVariable("GAMESERVER_PORT"), out port))
		{
			port = (int)settings["serverPort"];
		}
		setup = Utils.FromJson<GameSetup>(settings["setup"]);
		setup.LobbyServersUrl = string.Format(setup.LobbyServersUrl, port);
		setup.LobbyServerAddress = string.Format(setup.LobbyServerAddress, port);
		config = Utils.FromJson<GameConfig>(settings["config"]);
		config.lobbyServerAddress = setup.LobbyServerAddress;
		spellSetup = Utils.FromJson<SpellSetup>(settings["spellSetup"]);
		rubySetup = Utils.FromJson<RubySetup>(settings["rubySetup"]);
		AllLevels.InitializeLevels();
	}
}
