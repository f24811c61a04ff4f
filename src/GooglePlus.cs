using System;

/// <summary>
/// Google Play Games partner service; its leaderboards work once signed in.
/// </summary>
public class GooglePlus : PartnerPaymentService
{
	protected override PartnerKind Partner
	{
		get { return PartnerKind.GooglePlus; }
	}

	protected override void SignIn(Action<string> onSignedIn)
	{
		PlayGamesSdk.Authenticate(onSignedIn);
	}

	public override bool EnabledLeaderboards()
	{
		return partnerUid != null;
	}

	public override void ShowLeaderboard(Campaign campaign, int levelIndex)
	{
		if (EnabledLeaderboards())
		{
			PlayGamesSdk.ShowLeaderboard(campaign + "_" + levelIndex);
		}
		else
		{
			base.ShowLeaderboard(campaign, levelIndex);
		}
	}
}
