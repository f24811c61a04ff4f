using System;

/// <summary>
/// For a level opened by friends' keys: invites more friends.
/// </summary>
public class LevelRequirementsButtonFriends : LevelRequirementsButton
{
	protected override string GetText(LevelRequirements requirements)
	{
		return requirements.IsKeys() ? Localization.Get("InviteFriends") : null;
	}

	protected override void Use(Action onClose)
	{
		InviteFriendsPopup.ShowPopup(onClose);
	}
}
