/// <summary>
/// One friend of the player's network, sent in a SyncFriendsRequest.
/// </summary>
public class SyncFriend : AbstractRequest
{
	public string id;
	public string name;
	public string picture;
	public string email;
	public string data;

	public SyncFriend(string id, string name, string picture, string email, string data)
	{
		this.id = id;
		this.name = name;
		this.picture = picture;
		this.email = email;
		this.data = data;
	}
}
