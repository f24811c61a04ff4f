/// <summary>
/// Asks the server for the custom prices of a game.
/// </summary>
public class CustomPricesRequest : AbstractRequest
{
	public string gameId;

	public static CustomPricesRequest CreateRequest(string gameId)
	{
		return new CustomPricesRequest { gameId = gameId };
	}
}
