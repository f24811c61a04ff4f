/*
 * Gives PartnerPaymentService the Amazon partner kind and a sign-in that hands onSignedIn to
 * AmazonSdk.SignIn.
 */
using System;

/// <summary>
/// Amazon partner service.
/// </summary>
public class AmazonPaymentService : PartnerPaymentService
{
	protected override PartnerKind Partner
	{
		get { return PartnerKind.Amazon; }
	}

	protected override void SignIn(Action<string> onSignedIn)
	{
		AmazonSdk.SignIn(onSignedIn);
	}
}
