using Boomlagoon.JSON;

/// <summary>
/// Until startTo (Unix milliseconds) the store sells originProductId as targetProductId.
/// </summary>
public class CustomPrice : JsonObject
{
	public string originProductId;
	public string targetProductId;
	public long startTo;

	public bool Expired()
	{
		return Utils.UnixTimeMillis() > startTo;
	}
}
