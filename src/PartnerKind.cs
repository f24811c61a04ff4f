/// <summary>
/// The partner network a login is made with (None: the game's own login by device).
/// </summary>
public enum PartnerKind
{
	None,
	Facebook,
	GooglePlus,
	Kakao,
	Amazon,
	Cheats
}
