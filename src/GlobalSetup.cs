/// <summary>
/// Process-wide switches and ids: test cheats and fake purchases (they open no purchase), this
/// device's id, and how many days pass before a friend can be invited again.
/// </summary>
public static class GlobalSetup
{
	public static bool cheats;
	public static bool fakePurchases;
	public static string deviceID;
	public static double InviteOnceInDays = 7;

	/// <summary>
	/// The game's id on the server.
	/// </summary>
	public static string gameId
	{
		get { return The.config.gameId; }
	}
}
