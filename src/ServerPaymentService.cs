/// <summary>
/// The default payment service: logs in to the game's server with the device's id.
/// </summary>
public class ServerPaymentService : PaymentServiceAbstract
{
	public override void Init(string accountId)
	{
		StartCoroutine(StartSession(new AuthRequest(GlobalSetup.deviceID, "device"), PartnerKind.None));
	}
}
