using System;

/// <summary>
/// The stars the level asks for, against the player's; buys stars.
/// </summary>
public class LevelRequirementsButtonStars : LevelRequirementsButton
{
	protected override string GetText(LevelRequirements requirements)
	{
		return requirements.stars > 0 ? ProgressLogic.GetTotalStars() + "/" + requirements.stars + " [star]" : null;
	}

	protected override void Use(Action onClose)
	{
		BuyStarsScreenPopup.ShowPopup(onClose);
	}
}
