/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class LifeAndPremiumPopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<LifeAndPremiumPopup>(null);
	}
}
