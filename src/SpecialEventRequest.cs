/// <summary>
/// Asks the server for the special events of a game.
/// </summary>
public class SpecialEventRequest : AbstractRequest
{
	public string gameId;

	public static SpecialEventRequest CreateRequest(string gameId)
	{
		return new SpecialEventRequest { gameId = gameId };
	}
}
