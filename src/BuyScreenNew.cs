/*
 * Opens this popup with null text and passes onClose on to Open.
 */
using System;

public class BuyScreenNew : TextPopup
{
	public static void ShowPopup(Action onClose = null)
	{
		Open<BuyScreenNew>(null, onClose);
	}
}
