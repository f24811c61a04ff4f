/// <summary>
/// When a friend was last invited, in DateTime ticks.
/// </summary>
public class FriendInvitation
{
	public long invitedOn;
}
