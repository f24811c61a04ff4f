using System;

/// <summary>
/// Buys the stars the player lacks for rubies; too few rubies opens the ruby shop.
/// </summary>
public class LevelRequirementsButtonRuby : LevelRequirementsButton
{
	private int Price(LevelRequirements requirements)
	{
		return Math.Max(0, requirements.stars - ProgressLogic.GetTotalStars()) * The.rubySetup.StarToRubyRatio;
	}

	protected override string GetText(LevelRequirements requirements)
	{
		int price = Price(requirements);
		return price > 0 ? price + " [ruby]" : null;
	}

	protected override void Use(Action onClose)
	{
		if (Integration.ConvertRubiesToStars(Price(level.GetRequirements())))
		{
			if (onClose != null) onClose();
		}
		else
		{
			BuyScreenNew.ShowPopup(onClose);
		}
	}
}
