/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class VipPopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<VipPopup>(null);
	}
}
