/// <summary>
/// The server's answer about a friend: their scores by campaign.
/// </summary>
public class FriendInfoResponse
{
	public LevelsStatus campaigns;
}
