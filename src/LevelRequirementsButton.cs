using System;
using UnityEngine;

/// <summary>
/// Base of the level unlock popup's buttons, one for each way to unlock a level: Sync shows the
/// button only when its way applies to the level; a click cancels the popup and takes that way,
/// which passes the popup's onClose on.
/// </summary>
public abstract class LevelRequirementsButton : MonoBehaviour
{
	public UILabel label;

	protected LevelConfigAbstract level;
	private Action cancel;
	private Action onClose;

	public void SetActions(Action cancelPopup, Action onClosePopup)
	{
		cancel = cancelPopup;
		onClose = onClosePopup;
	}

	public void Sync(LevelConfigAbstract levelConfig)
	{
		level = levelConfig;
		string text = GetText(level.GetRequirements());
		NGUITools.SetActiveSelf(gameObject, text != null);
		if (text != null && label != null) label.text = text;
	}

	/// <summary>
	/// The button's text for these requirements, or null when this way does not apply.
	/// </summary>
	protected abstract string GetText(LevelRequirements requirements);

	protected abstract void Use(Action onClose);

	protected void Unlock()
	{
		ProgressLogic.UnlockLevel(level.Campaign, level.Index);
		Saves.SaveProgress();
	}

	private void OnClick()
	{
		if (cancel != null) cancel();
		Use(onClose);
	}
}
