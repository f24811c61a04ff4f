/// <summary>
/// Opens this popup through Open, with the friend's name as its text.
/// </summary>
public class SendGiftPopup : TextPopup
{
	public static void ShowPopup(FriendInfo friend)
	{
		Open<SendGiftPopup>(friend.name);
	}
}
