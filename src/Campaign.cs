/// <summary>
/// The game's campaigns in play order; None sorts below every campaign and Undefined stands for
/// "no next campaign".
/// </summary>
public enum Campaign
{
	None,
	FirstCampaign,
	SecondCampaign,
	ThirdCampaign,
	Undefined
}
