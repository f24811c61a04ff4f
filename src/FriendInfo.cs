/// <summary>
/// A friend as the server lists them, with their level scores.
/// </summary>
public class FriendInfo
{
	public string id;
	public string name;
	public FriendInfoResponse friendInfoResponse;
}
