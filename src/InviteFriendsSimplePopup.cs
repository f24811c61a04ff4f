/*
 * Shows a simple popup whose button opens the social-network invite flow, or starts that flow at
 * once when the popup prefab is missing or shownBenefits is set. When the partner has no friends
 * support only a log is written. Init builds the invite button helper once and rebinds it on every
 * showing.
 */
using UnityEngine;

public class InviteFriendsSimplePopup : IngamePopup
{
    public UIButton inviteButton;
    public InviteButtons inviteButtons;
    private static bool shownBenefits = false;

    public static void ShowPopup(System.Action onCloseAction = null)
    {
        ShowPopupInternal(onCloseAction);
    }

    public static bool PopupExists()
    {
        return PrefabLibrary.PopupExists(typeof (InviteFriendsSimplePopup));
    }

    private static void ShowPopupInternal(System.Action onClose)
    {
        if (Friends.IsFriendsSupported())
        {
            if (!shownBenefits)
            {
                if (PopupExists())
                {
                    var popup = PrefabLibrary.GetPreloadedPopup(typeof(InviteFriendsSimplePopup)) as InviteFriendsSimplePopup;
                    // The caller's onClose is stored before Init and the opening animation.
                    popup.onClose = onClose;
                    popup.Init();
                    popup.StartAnimation();
                }
                else
                {
                    Debug.Log("InviteFriendsSimplePopup not found - just inviting!");
                    Friends.InviteFriendsSocialNetwork();
                }
            }
            else
            {
                Debug.Log("Benifits already shown! Just inviting!");
                Friends.InviteFriendsSocialNetwork();
            }
        }
        else Debug.Log("No friends supported yet for this partner");
    }

    private void Init()
    {
        if (inviteButtons == null)
        {
            // The InviteButtons helper is generated from the popup's own button on first use and
            // kept in the field for later showings.
            inviteButtons = InviteButtons.Generate(inviteButton.gameObject, inviteButton, Invite);
        }
        inviteButtons.SyncInviteButton(Invite);
        inviteButtons.SetAutoFocus(this);
    }

    private void Invite()
    {
        Friends.InviteFriendsSocialNetwork();
    }
}
