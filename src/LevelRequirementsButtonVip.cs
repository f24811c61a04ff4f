using System;

/// <summary>
/// For a level open to premium accounts: opens it for one, offers the VIP account to others.
/// </summary>
public class LevelRequirementsButtonVip : LevelRequirementsButton
{
	protected override string GetText(LevelRequirements requirements)
	{
		return requirements.vip ? Localization.Get("VipUnlock") : null;
	}

	protected override void Use(Action onClose)
	{
		if (Wealth.IsPremiumAccount())
		{
			Unlock();
			if (onClose != null) onClose();
		}
		else
		{
			VipPopup.ShowPopup();
		}
	}
}
