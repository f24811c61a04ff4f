/// <summary>
/// Shows the preloaded PaymentErrorPopup, or logs a warning and returns when its prefab is missing.
/// </summary>
public class PaymentErrorPopup : IngamePopup
{
    public static void ShowPopup()
    {
        if (!PrefabLibrary.PopupExists(typeof(PaymentErrorPopup)))
        {
            UnityEngine.Debug.LogWarning("Popup not found: PaymentErrorPopup");
            return;
        }

        PaymentErrorPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(PaymentErrorPopup)) as PaymentErrorPopup;
		popup.StartAnimation();
    }
}
