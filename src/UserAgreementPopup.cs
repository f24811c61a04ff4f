/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class UserAgreementPopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<UserAgreementPopup>(null);
	}
}
