using UnityEngine;

/// <summary>
/// The login to the game's server. currentAuth is the token of the current login; isReady turns
/// true once a login attempt has ended either way. The partner of a partner login is remembered in
/// PlayerPrefs (the authorization info), so the next start signs in with that partner again.
/// </summary>
public static class Auth
{
	private const string PartnerLoginKey = "AuthPartnerLogin";

	public static LoginToken currentAuth;
	public static bool isReady;
	public static LoginData loginData;

	public static bool IsAuthorized()
	{
		return currentAuth != null;
	}

	/// <summary>
	/// Auth needs a server to log in to.
	/// </summary>
	public static bool IsAuthEnabled()
	{
		return !string.IsNullOrEmpty(The.config.lobbyServerAddress);
	}

	public static void SetReady()
	{
		isReady = true;
	}

	/// <summary>
	/// Takes the server's answer to a login; a partner login is remembered.
	/// </summary>
	public static void SetLogin(LoginData data, PartnerKind partner)
	{
		loginData = data;
		currentAuth = data.token;
		isReady = true;
		if (partner != PartnerKind.None)
		{
			PlayerPrefs.SetInt(PartnerLoginKey, (int)partner);
			PlayerPrefs.Save();
		}

		IntegrationCallbacks.SyncAllLoginButtons();
	}

	/// <summary>
	/// Forgets the remembered partner login (its sign-in found no account).
	/// </summary>
	public static void ForgetPartnerLogin()
	{
		PlayerPrefs.DeleteKey(PartnerLoginKey);
		PlayerPrefs.Save();
		IntegrationCallbacks.SyncAllLoginButtons();
	}

	/// <summary>
	/// The remembered partner; PartnerKind.None when there is none.
	/// </summary>
	public static LoginToken GetAuthorizationInfo()
	{
		return new LoginToken { partner = (PartnerKind)PlayerPrefs.GetInt(PartnerLoginKey) };
	}

	public static bool HasLogedInWithPartner()
	{
		return GetAuthorizationInfo().GetPartnerKind() != PartnerKind.None;
	}

	/// <summary>
	/// A partner login is offered while none is made.
	/// </summary>
	public static bool CanLogin()
	{
		return !HasLogedInWithPartner();
	}

	/// <summary>
	/// Android builds sign in with Google, the others with Facebook.
	/// </summary>
	public static bool CanLoginWithFacebook()
	{
		return !CanLoginWithGoogle();
	}

	public static bool CanLoginWithGoogle()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	/// <summary>
	/// The player's account id on the server; empty before a login.
	/// </summary>
	public static string GetClientUid()
	{
		return currentAuth != null ? currentAuth.uid : string.Empty;
	}
}
