using System;
using UnityEngine;

/// <summary>
/// The partner login buttons, each shown where its partner can sign in; a click starts that
/// partner's sign-in, and callback runs after the click and whenever the login buttons are synced.
/// </summary>
public class LoginButtons : MonoBehaviour
{
	public UIButton googleLoginButton;
	public UIButton facebookLoginButton;
	public Action callback;

	private void Awake()
	{
		Wire(googleLoginButton, PartnerKind.GooglePlus);
		Wire(facebookLoginButton, PartnerKind.Facebook);
		Show();
	}

	private void Wire(UIButton button, PartnerKind partner)
	{
		if (button == null) return;
		EventDelegate.Set(button.onClick, () =>
		{
			Integration.SwitchPaymentSystem(partner);
			if (callback != null) callback();
		});
	}

	private void Show()
	{
		if (googleLoginButton != null) NGUITools.SetActive(googleLoginButton.gameObject, Auth.CanLogin() && Auth.CanLoginWithGoogle());
		if (facebookLoginButton != null) NGUITools.SetActive(facebookLoginButton.gameObject, Auth.CanLogin() && Auth.CanLoginWithFacebook());
	}

	/// <summary>
	/// Shows the buttons for the login state now and runs callback.
	/// </summary>
	internal void Sync()
	{
		Show();
		if (callback != null) callback();
	}

	/// <summary>
	/// The popup focuses the login button of the partner used here.
	/// </summary>
	public void SetAutoFocus(IngamePopup popup)
	{
		UIButton first = Auth.CanLoginWithGoogle() ? googleLoginButton : facebookLoginButton;
		if (popup.AutoFocusButton != null && first != null) popup.AutoFocusButton.Set(first.gameObject);
	}
}
