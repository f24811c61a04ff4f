/*
 * Opens this popup with the campaign's Text and passes onClose on to Open.
 */
using System;

public class WorldMapPopup : TextPopup
{
	public static void ShowPopup(Campaign campaign, Action onClose = null)
	{
		Open<WorldMapPopup>(Text(campaign), onClose);
	}
}
