/// <summary>
/// Opens this popup through Open, with the spell kind's Text as its text.
/// </summary>
public class BuySpellPopup : TextPopup
{
	public static void ShowPopup(SpellKind spellKind)
	{
		Open<BuySpellPopup>(Text(spellKind));
	}
}
