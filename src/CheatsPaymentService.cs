/// <summary>
/// The cheats service: logs in to an account of its own on the game's server, so cheating never
/// touches the player's account, and is remembered like a partner login.
/// </summary>
public class CheatsPaymentService : PaymentServiceAbstract
{
	public override void Init(string accountId)
	{
		StartCoroutine(StartSession(new AuthRequest("CHEATS_" + GlobalSetup.deviceID, "cheats"), PartnerKind.Cheats));
	}
}
