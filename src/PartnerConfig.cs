/// <summary>
/// Settings of the current partner: seconds between pings and whether real-money purchases are
/// off (they are for the cheats partner).
/// </summary>
public class PartnerConfig
{
	public float pingDelay = 30f;
	public bool realMoneyPurchaseDisabled;

	public PartnerConfig(PartnerKind partner)
	{
		realMoneyPurchaseDisabled = partner == PartnerKind.Cheats;
	}
}
