using System;

/// <summary>
/// Base of the popups that show what they are given in one label.
/// </summary>
public abstract class TextPopup : IngamePopup
{
	public UILabel text;

	/// <summary>
	/// Opens the popup of type T showing the value (null leaves the label as the prefab has it),
	/// after set has filled its other fields. Without its prefab it only logs, and onClose is
	/// never called.
	/// </summary>
	protected static void Open<T>(string value, Action onClose = null, Action<T> set = null) where T : TextPopup
	{
		if (!PrefabLibrary.PopupExists(typeof(T)))
		{
			UnityEngine.Debug.Log(typeof(T).Name + " not found!");
			return;
		}
		T popup = PrefabLibrary.GetPreloadedPopup(typeof(T)) as T;
		if (value != null)
		{
			popup.text.text = value;
		}
		popup.onClose = onClose;
		if (set != null)
		{
			set(popup);
		}
		popup.StartAnimation();
	}

	/// <summary>
	/// The value's name is its localization key.
	/// </summary>
	protected static string Text(Enum key)
	{
		return Localization.Get(key.ToString());
	}

	protected static string Text(LevelConfigAbstract level)
	{
		return string.Format(Localization.Get("LevelN"), level.Index);
	}
}
