/// <summary>
/// Uploads the player's save text and its hash to the server.
/// </summary>
public class SaveRequest : AbstractRequest
{
	public string save;
	public string hash;

	public static SaveRequest Create(string saveText, string hash)
	{
		return new SaveRequest { save = saveText, hash = hash };
	}
}
