/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class MailBoxPopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<MailBoxPopup>(null);
	}
}
