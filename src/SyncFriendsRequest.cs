/// <summary>
/// Adds the SyncFriend items sent with it to the player's friends on the server (none: only
/// reads them); the server answers with the friends and their scores (GetFriendsResponse).
/// </summary>
public class SyncFriendsRequest : AbstractRequest
{
	public string network;

	public static SyncFriendsRequest CreateSyncFriendsRequest(string network)
	{
		return new SyncFriendsRequest { network = network };
	}
}
