/// <summary>
/// Fetches the preloaded PickAFriendPopup and starts its show animation.
/// </summary>
public class PickAFriendPopup : IngamePopup
{
    public static void ShowPopup()
    {
		PickAFriendPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(PickAFriendPopup)) as PickAFriendPopup;
		popup.StartAnimation();
	}
}
