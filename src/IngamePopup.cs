using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every popup: shown under the popup parent with its opening animation, closed with or
/// without its onClose. Subclasses hook in through the Manual* methods instead of Unity's own.
/// </summary>
public abstract class IngamePopup : MonoBehaviour
{
	public Action onClose;
	/// <summary>
	/// Panels hidden together with the popup when it closes.
	/// </summary>
	public List<UIPanel> panels = new List<UIPanel>();
	public AutoFocus AutoFocusButton;
	public UIButton CloseCross;
	public UIButton CloseButton;
	/// <summary>
	/// The narrowest screen (in GUI pixels) this prefab is made for; PopupManager picks the widest
	/// one that fits.
	/// </summary>
	public int minWideScreenWidth;
	/// <summary>
	/// The version of this prefab, checked against GetMinVersion on the popup test screen.
	/// </summary>
	public int version = 1;

	private bool closed;
	private UITweener opening;

	/// <summary>
	/// True while any popup is showing under the popup parent.
	/// </summary>
	public static bool PopupsShown()
	{
		return GuiBase.GetPopupParent().GetComponentsInChildren<IngamePopup>().Length > 0;
	}

	/// <summary>
	/// The lowest prefab version this code works with.
	/// </summary>
	public int GetMinVersion()
	{
		return 1;
	}

	public int GetVersion()
	{
		return version;
	}

	/// <summary>
	/// True when the popup picks its autofocus button itself, so the prefab needs none.
	/// </summary>
	protected internal virtual bool AutofocusSetFromCode()
	{
		return false;
	}

	/// <summary>
	/// Makes a reused popup ready to be shown again.
	/// </summary>
	public void Reset()
	{
		onClose = null;
		closed = false;
	}

	/// <summary>
	/// Wires the close cross and button to Close, shows the popup under the popup parent and plays
	/// its opening tween (a TweenScale or TweenAlpha on the popup), or opens it at once;
	/// AfterStartAnimation follows once the opening has ended, never before ManualStart.
	/// </summary>
	public void StartAnimation()
	{
		if (CloseCross != null) EventDelegate.Set(CloseCross.onClick, Close);
		if (CloseButton != null) EventDelegate.Set(CloseButton.onClick, Close);
		NGUITools.SetActive(gameObject, true);
		foreach (UIPanel panel in panels)
		{
			if (panel != null) panel.alpha = 1f;
		}
		opening = GetComponent<UITweener>();
		if (opening != null)
		{
			opening.tweenFactor = 0;
			opening.PlayForward();
		}
		StopCoroutine("Opening");
		StartCoroutine("Opening");
	}

	private IEnumerator Opening()
	{
		yield return null;
		while (opening != null && opening.tweenFactor < 1f)
		{
			yield return null;
		}
		if (AutoFocusButton != null) AutoFocusButton.Focus();
		AfterStartAnimation();
	}

	/// <summary>
	/// Hides the popup and runs onClose. A hidden popup is destroyed at the end of the frame.
	/// </summary>
	public void Close()
	{
		if (closed) return;
		BeforeClose();
		Hide();
		if (onClose != null) onClose();
	}

	/// <summary>
	/// Hides the popup without running onClose.
	/// </summary>
	public void Cancel()
	{
		if (!closed) Hide();
	}

	private void Hide()
	{
		closed = true;
		foreach (UIPanel panel in panels)
		{
			if (panel != null) panel.alpha = 0f;
		}
		NGUITools.SetActive(gameObject, false);
		Destroy(gameObject);
	}

	private void Awake()
	{
		ManualAwake();
	}

	private void Start()
	{
		ManualStart();
	}

	private void OnDestroy()
	{
		ManualOnDestroy();
	}

	/// <summary>
	/// Hooks for subclasses, run from Awake, Start, the end of the opening, Close and OnDestroy.
	/// </summary>
	protected virtual void ManualAwake() { }

	protected virtual void ManualStart() { }

	protected virtual void AfterStartAnimation() { }

	protected virtual void BeforeClose() { }

	protected virtual void ManualOnDestroy() { }
}
