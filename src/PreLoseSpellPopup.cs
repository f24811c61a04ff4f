/*
 * Spell popup that also shows localized text for a LostCondition. ShowPopup configures the
 * preloaded popup with the spell kind, onClose, castDialogAfterBuy, the current level, instant
 * cast and the condition text, and then animates it. Without the prefab it falls back to the plain
 * SpellPopup.
 */
using System;

public class PreLoseSpellPopup : SpellPopup {

	public UILabel loseTextLabel;

	public static bool PopupExists()
	{
		return PrefabLibrary.PopupExists(typeof(PreLoseSpellPopup));
	}

	public static void ShowPopup(LostCondition lostCondition, SpellKind spellKind, bool castDialogAfterBuy = true, Action onClose = null)
	{
		if (PopupExists())
		{
			PreLoseSpellPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(PreLoseSpellPopup)) as PreLoseSpellPopup;
			popup.SetSpellKind(spellKind);
			popup.onClose = onClose;
			popup.castDialogAfterBuy = castDialogAfterBuy;
			popup.SetLevel(The.levelAbstract);
            popup.instantCast = true;
            popup.SetLostCondition(lostCondition);
            popup.StartAnimation();
        }
        else
        {
			UnityEngine.Debug.LogWarning("No PRELOSE SPELL POPUP found! - showing default spell popup");
			SpellPopup.ShowPopup(spellKind, onClose, false, false, castDialogAfterBuy, false, false);
        }
    }

    internal void SetLostCondition(LostCondition lostCondition)
    {
        if (loseTextLabel != null)
        {
            // The enum member's name serves as the localization key; without a loseTextLabel the
            // text is simply skipped.
            loseTextLabel.text = Localization.Get(lostCondition.ToString());
        }
    }
}
