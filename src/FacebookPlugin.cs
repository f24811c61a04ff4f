/*
 * Gives PartnerPaymentService the Facebook partner kind and a sign-in through FacebookSdk.LogIn,
 * and lets callers put a progress and its hash into localProgress and localHash.
 */
using System;

/// <summary>
/// Facebook partner service.
/// </summary>
public class FacebookPlugin : PartnerPaymentService
{
	protected override PartnerKind Partner
	{
		get { return PartnerKind.Facebook; }
	}

	public void SetProgress(ProgressAbstract progress, string hash)
	{
		localProgress = progress;
		localHash = hash;
	}

	protected override void SignIn(Action<string> onSignedIn)
	{
		FacebookSdk.LogIn(onSignedIn);
	}
}
