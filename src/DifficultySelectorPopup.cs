/*
 * Opens this popup with the level's Text and passes onClose on to Open.
 */
using System;

public class DifficultySelectorPopup : TextPopup
{
	public static void ShowPopup(LevelConfigAbstract level, Action onClose = null)
	{
		Open<DifficultySelectorPopup>(Text(level), onClose);
	}
}
