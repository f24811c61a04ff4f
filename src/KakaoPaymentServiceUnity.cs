/*
 * Gives PartnerPaymentService the Kakao partner kind and a sign-in that hands onSignedIn to
 * KakaoSdk.Login.
 */
using System;

/// <summary>
/// Kakao partner service.
/// </summary>
public class KakaoPaymentServiceUnity : PartnerPaymentService
{
	protected override PartnerKind Partner
	{
		get { return PartnerKind.Kakao; }
	}

	protected override void SignIn(Action<string> onSignedIn)
	{
		KakaoSdk.Login(onSignedIn);
	}
}
