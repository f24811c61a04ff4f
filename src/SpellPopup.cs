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
	/// withLevel shows the current level; the flags after castDialogAfterBuy change nothing here.
	/// </summary>
	public static void ShowPopup(SpellKind spellKind, Action onClose = null, bool instantCast = false, bool withLevel = false, bool castDialogAfterBuy = true, params bool[] flags)
	{
		Open<SpellPopup>(null, onClose, p =>
		{
			p.SetSpellKind(spellKind);
			p.instantCast = instantCast;
			p.castDialogAfterBuy = castDialogAfterBuy;
			if (withLevel) p.SetLevel(The.levelAbstract);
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
