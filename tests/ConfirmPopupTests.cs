using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// ConfirmPopup's buttons, on which SmallItemPopup's fallback and the bug report's mail rest.
/// </summary>
[Collection("Game")]
public class ConfirmPopupTests : IDisposable
{
	public ConfirmPopupTests()
	{
		Dispose();
		PrefabLibrary.Add(new List<PrefabConfig> { PrefabBuilder.BuildConfig(new[] { typeof(ConfirmPopup) }) });
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		((IDictionary)typeof(PopupManager).GetField("popups", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
	}

	private static ConfirmPopup Shown()
	{
		EngineLoop.Run(2);
		return GuiBase.GetPopupParent().GetComponentsInChildren<ConfirmPopup>().Single();
	}

	private static void Click(UIButton button)
	{
		UICamera.Notify(button.gameObject, "OnClick", null);
	}

	[Fact]
	public void ConfirmRunsTheActionButNotOnCloseAndNeedsALabel()
	{
		List<string> calls = new List<string>();
		ConfirmPopup.ShowPopup("Sure?", "Yes", () =>
		{
			calls.Add("yes");
			ConfirmPopup.ShowPopup("Next", "", () => calls.Add("hidden"), () => calls.Add("closed"));
		}, () => calls.Add("cancelled"));
		ConfirmPopup popup = Shown();
		Assert.Equal("Sure?", popup.text.text);
		Assert.Equal("Yes", popup.confirmLabel.text);

		Click(popup.confirmButton);
		ConfirmPopup next = Shown();
		Assert.Equal("Next", next.text.text);
		Assert.False(next.confirmButton.gameObject.activeSelf);
		Assert.Equal(new[] { "yes" }, calls);

		Click(next.CloseButton);
		Assert.Equal(new[] { "yes", "closed" }, calls);
		Assert.Empty(GuiBase.GetPopupParent().GetComponentsInChildren<ConfirmPopup>());
	}
}
