/// <summary>
/// Asks the server for the stars of the levels the player's wins were reported for.
/// </summary>
public class GetStarsRequest : AbstractRequest
{
	public static GetStarsRequest GetGetStarsRequest()
	{
		return new GetStarsRequest();
	}
}
