/*
 * Gives players a way to reach support. ShowPopup tries the in-game report popup; otherwise, when
 * the config flag is set, it opens a support FAQ page with the client UID, device model, OS, SDK
 * level and full version in the query. Failing both, it shows a confirm popup with the display UID
 * whose confirmation composes a mail through SendMail. The report popup shows the system UID,
 * sends the typed message as a support event and can copy the UID to the clipboard.
 */
using UnityEngine;

public class ReportBugPopup : IngamePopup
{
    public UILabel myUid;
    public UIInput message;

    public static bool PopupExists()
    {
        return false;
    }

    public static void ShowPopup(System.Action onClose = null)
    {
        if (PopupExists())
        {
            var popup = PrefabLibrary.GetPreloadedPopup(typeof (ReportBugPopup)) as ReportBugPopup;
            popup.onClose = onClose;
            popup.StartAnimation();
        }
        else if (The.config.HasFlag(Flag.AvocadoSupport))
        {
            // The pin id parameter is left empty; the other five values fill the query in order.
            string url = "http://static.support-partner.example/game/faq.php" +
                         string.Format("?consultCn={0}&consultUserPinId=&device={1}&osType={2}&osVersion={3}&gameVersion={4}",
                             Auth.GetClientUid(),
                             SystemInfo.deviceModel,
                             SystemInfo.operatingSystem,
                             Utils.GetPlatformSDKLevel(),
                             The.config.FullVersion);
            Application.OpenURL(url);
        }
        else
        {
            ConfirmPopup.ShowPopup("UID: " + The.paymentService.GetClientIdToDisplay(), Localization.Get("ContactUs"), SendMail, null);
        }
    }

    private static void SendMail()
    {
        var subject = The.config.bundleID;
        // Body lines are joined with \n and carry game id, version, device model, display UID,
        // device ID and OS.
        var body =  "Game: " + The.config.gameId 
                          + "\nVersion: " + The.config.Version
                          + "\nDevice: " + SystemInfo.deviceModel
                          + "\nUID: " + The.paymentService.GetClientIdToDisplay()
                          + "\nDeviceID: " + DeviceUniqueIdentifier.Get()
                          + "\nOS: " + SystemInfo.operatingSystem;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            subject = WWW.EscapeURL(subject).Replace("+","%20");
            body = WWW.EscapeURL(body).Replace("+","%20");
        }
        
        Application.OpenURL(string.Format("mailto:support@game-studio.example?subject={0}&body={1}",subject, body));
    }

    protected override void ManualAwake()
    {
        // Fills the UID label and clears any earlier message text.
        myUid.text = Payments.GetClientSystemUid();
        message.value = string.Empty;
    }

    public void SendReport()
    {
        // The typed text goes out as a support event before the popup closes.
        StatisticCollector.SupportEvent(message.value, true);
        Close();
    }

    public void CopyUid()
    {
        NGUITools.clipboard = Payments.GetClientSystemUid();
    }
}
