using System;

/// <summary>
/// A message with the close button and, when a confirm label is given, a confirm button.
/// </summary>
public class ConfirmPopup : TextPopup
{
	public UIButton confirmButton;
	public UILabel confirmLabel;

	/// <summary>
	/// Closing runs onClose. Confirming cancels the popup (onClose is not run) and then runs
	/// confirmAction, so a popup that the action opens stays open.
	/// </summary>
	public static void ShowPopup(string text, string confirmLabel = null, Action confirmAction = null, Action onClose = null)
	{
		Open<ConfirmPopup>(text, onClose, p => p.SetConfirm(confirmLabel, confirmAction));
	}

	protected void SetConfirm(string label, Action action)
	{
		NGUITools.SetActive(confirmButton.gameObject, !string.IsNullOrEmpty(label));
		confirmLabel.text = label;
		EventDelegate.Set(confirmButton.onClick, () =>
		{
			Cancel();
			if (action != null) action();
		});
	}
}
