/// <summary>
/// Opens this popup through Open, with the friend's name as its text.
/// </summary>
public class FriendProfilePopupNew : TextPopup
{
	public static void ShowPopup(FriendInfo friend)
	{
		Open<FriendProfilePopupNew>(friend.name);
	}
}
