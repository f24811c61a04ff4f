/*
 * Opens this popup with the gift's fromName as its text and passes onClose on to Open.
 */
using System;
using System.Collections.Generic;

public class ReceivedGiftPopup : TextPopup
{
	public static void ShowPopup(GiftResponse gift, List<GiftResponse> gifts, GiftType giftType, Action onClose = null)
	{
		Open<ReceivedGiftPopup>(gift.fromName, onClose);
	}
}
