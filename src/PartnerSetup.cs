/// <summary>
/// Holds the config of the partner the game runs with; the game's own login until SetPartner.
/// </summary>
public class PartnerSetup
{
	public PartnerConfig currentPartnerConfig = new PartnerConfig(PartnerKind.None);

	public void SetPartner(PartnerKind partner)
	{
		currentPartnerConfig = new PartnerConfig(partner);
	}
}
