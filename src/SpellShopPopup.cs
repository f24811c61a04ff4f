/// <summary>
/// Opens this popup through Open, with the spell kind's Text as its text.
/// </summary>
public class SpellShopPopup : TextPopup
{
	public static void ShowPopup(SpellKind spellKind)
	{
		Open<SpellShopPopup>(Text(spellKind));
	}
}
