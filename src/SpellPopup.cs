using System;

/// <summary>
/// Offers a spell: shows its name and, when set, the level.
/// </summary>
public class SpellPopup : TextPopup
{
	public UILabel levelLabel;
	public bool castDialogAfterBuy;
	public bool instantCast;

	/// <summary>
	/// Of the callers' flags, only instantCast and castDialogAfterBuy are kept; the others change
	/// nothing here.
	/// </summary>
	public static void ShowPopup(SpellKind spellKind, Action onClose = null, bool instantCast = false, bool unused = false, bool castDialogAfterBuy = true, params bool[] unusedFlags)
	{
		Open<SpellPopup>(null, onClose, p =>
		{
			p.SetSpellKind(spellKind);
			p.instantCast = instantCast;
			p.castDialogAfterBuy = castDialogAfterBuy;
		});
	}

	internal void SetSpellKind(SpellKind spellKind)
	{
		text.text = Text(spellKind);
	}

	internal void SetLevel(LevelConfigAbstract level)
	{
		levelLabel.text = Text(level);
	}
}
