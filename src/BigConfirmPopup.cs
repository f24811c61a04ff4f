/// <summary>
/// Opens with the given text and no close action, then sets the confirm label through SetConfirm.
/// </summary>
public class BigConfirmPopup : ConfirmPopup
{
	public static void ShowPopup(string text, string confirmLabel)
	{
		Open<BigConfirmPopup>(text, null, p => p.SetConfirm(confirmLabel, null));
	}
}
