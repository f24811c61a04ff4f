/// <summary>
/// Login prompt that calls loginAction either at once, when no login is possible, or later, once
/// the login buttons report that no further login is possible. Unless forced, ShowPopup bails out
/// with the action when Auth.CanLogin() is false. It also bails out when only Google login is
/// available but the popup has no Google button. Otherwise it shows the preloaded popup.
/// </summary>
public class LoginPopup : IngamePopup
{
    public LoginButtons loginButtons;

    public static bool PopupExists()
    {
        return PrefabLibrary.PopupExists(typeof(LoginPopup));
    }

    /// <summary>
    /// Returns true; SetOnLogin sets the focus itself through loginButtons.SetAutoFocus.
    /// </summary>
    protected internal override bool AutofocusSetFromCode()
    {
        return true;
    }

    public static void ShowPopup(System.Action loginAction = null, bool forced = false)
    {
        if (!forced && !Auth.CanLogin())
        {
            UnityEngine.Debug.LogWarning("Cant show login popup - cannot login");
            if (null != loginAction)
            {
                loginAction();
            }

            return;
        }

        if (PopupExists())
        {
            if (!forced && Auth.CanLogin() && !Auth.CanLoginWithFacebook() && Auth.CanLoginWithGoogle())
            {
                var popup = PopupManager.GetPopup(typeof(LoginPopup), true) as LoginPopup;
                if (null == popup.loginButtons || popup.loginButtons.googleLoginButton == null)
                {
                    UnityEngine.Debug.LogWarning("Cant show login popup - cannot login");
                    if (null != loginAction)
                    {
                        loginAction();
                    }

                    return;
                }
            }

            LoginPopup popupInstance = PrefabLibrary.GetPreloadedPopup(typeof(LoginPopup)) as LoginPopup;
            // A forced show leaves the buttons' callback as it was, so this call never schedules
            // loginAction.
            if (!forced)
            {
                popupInstance.SetOnLogin(loginAction);
            }

            popupInstance.StartAnimation();
        }
        else
        {
            UnityEngine.Debug.LogError("No login popup found - closing!");
        }
    }

    private void SetOnLogin(System.Action loginAction)
    {
        loginButtons.SetAutoFocus(this);
        loginButtons.callback = delegate
        {
            // The callback can fire while login is still possible; the popup closes and runs
            // loginAction only once CanLogin turns false.
            if (!Auth.CanLogin())
            {
                Close();
                if (null != loginAction)
                {
                    loginAction();
                }
            }
        };
    }
}
