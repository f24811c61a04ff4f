using System;

public class BigConfirmPopup : ConfirmPopup
{
	public static new void ShowPopup(string text, string confirmLabel = null, Action confirmAction = null, Action onClose = null)
	{
		Open<BigConfirmPopup>(text, onClose, p => p.SetConfirm(confirmLabel, confirmAction));
	}
}
