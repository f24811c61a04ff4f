/// <summary>
/// Opens this popup through Open, with the friend's name as its text.
/// </summary>
public class FriendProfilePopup : TextPopup
{
	public static void ShowPopup(FriendInfo friend)
	{
		Open<FriendProfilePopup>(friend.name);
	}
}
