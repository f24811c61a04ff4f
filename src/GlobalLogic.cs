/// <summary>
/// Game-wide actions on the save and the popups.
/// </summary>
public static class GlobalLogic
{
	/// <summary>
	/// Adds to the save's count of the booster (saving unless skipSave) and updates its button.
	/// </summary>
	public static void AddBoosterCount(SpellKind kind, int amount, bool skipSave)
	{
		pint count;
		The.progress.Boosters.TryGetValue(kind, out count);
		The.progress.Boosters[kind] = (pint)(count + amount);
		if (!skipSave)
		{
			Saves.SaveProgress();
		}
		IntegrationCallbacks.UpdateBoosterButton(kind);
	}

	/// <summary>
	/// Shows the login data's bonuses, each once, and gives each of rubies, lives, gold and stars to
	/// the player; then the received gifts one after another.
	/// </summary>
	public static void ShowGiftsAndBonusesPopup()
	{
		foreach (Bonus bonus in Auth.loginData.bonuses)
		{
			switch (bonus.kind)
			{
				case BonusKind.Gold:
					BonusPopupGold.ShowPopup(bonus);
					RewardHelper.Process(RewardType.GOLD, bonus.amount, SpellKind.None, ArtifactKind.None, 0);
					break;
				case BonusKind.Ruby:
					BonusPopupRuby.ShowPopup(bonus);
					RewardHelper.Process(RewardType.RUBIES, bonus.amount, SpellKind.None, ArtifactKind.None, 0);
					break;
				case BonusKind.Life:
					BonusPopupLife.ShowPopup(bonus);
					RewardHelper.Process(RewardType.LIFE, bonus.amount, SpellKind.None, ArtifactKind.None, 0);
					break;
				case BonusKind.Stars:
					BonusPopupStars.ShowPopup(bonus);
					RewardHelper.Process(RewardType.STARS, bonus.amount, SpellKind.None, ArtifactKind.None, 0);
					break;
				case BonusKind.Artifact:
					BonusPopupArtifact.ShowPopup(bonus);
					break;
			}
		}
		Auth.loginData.bonuses.Clear();
		ShowNextGift();
	}

	private static void ShowNextGift()
	{
		if (Friends.GiftCount() > 0)
		{
			GuiBase.GiftResponsePopups(Friends.GetFirstGift(), Friends.currentGifts, ShowNextGift);
			Friends.RemoveFirstGift();
		}
	}
}
