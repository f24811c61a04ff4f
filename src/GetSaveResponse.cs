using LitJson;

/// <summary>
/// The save text and its hash that the server keeps for the account; both null while it keeps none.
/// </summary>
public class GetSaveResponse
{
	public string save;
	public string hash;

	public static GetSaveResponse Deserialize(JsonData data)
	{
		return Utils.FromJson<GetSaveResponse>(data);
	}
}
