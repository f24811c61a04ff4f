/*
 * Shows a grid of invitable friends, each with a checkbox and its own invite button, and sends
 * invitations for the checked ones. ShowPopup fetches the friend list and either fills the
 * preloaded popup through SetFriends or falls back to the simple invite popup. SetFriends removes
 * the buttons of a previous showing, then clones a hidden template button per friend. Every new
 * button starts checked, and checkbox changes keep checkedFriends current. A label tracks progress
 * toward friend-count event rewards and refreshes whenever an invite event button changes state.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class InviteFriendsPopup : IngamePopup
{
    /// <summary>
    /// Cap on buttons built by SetFriends; friends past the tenth are skipped and a log suggests
    /// paging.
    /// </summary>
    private const int MaxFriends = 10;
    public FriendButton extistingFriendButtonPrefab;

    public GameObject existingFriendsPanel;

    public UIButton inviteAllButton;
    public UIScrollView scrollView;

    public UIToggle selectAll;

    public UILabel invitedTotalLabel;

    private bool selectedAll;

    private List<FriendInfo> friendList = new List<FriendInfo>();
    /// <summary>
    /// Friends whose checkbox is on; SendAllInvitations invites exactly this list, and
    /// CheckboxCallback keeps it free of duplicates.
    /// </summary>
    private List<FriendInfo> checkedFriends = new List<FriendInfo>();
    /// <summary>
    /// Buttons built for the current showing; the next SetFriends call destroys them before
    /// building new ones.
    /// </summary>
    private List<FriendButton> friendButtonsList = new List<FriendButton>();

    /// <summary>
    /// Layout in local units: column step, row step and columns per row, all read by SetPosition.
    /// </summary>
    public int spacing = 144;
    public int spacingY = 190;
    public int perRow = 3;

    public static bool PopupExists()
    {
        return PrefabLibrary.PopupExists(typeof(InviteFriendsPopup));
    }

    public static void ShowPopup(System.Action onClose = null, bool random = false)
    {
        List<FriendInfo> list = null;

        list = Friends.GetInvitableFriends();

        if (list != null) Debug.Log("Found friends to invite: " + list.Count);
        else Debug.Log("Found friends to invite: NULL");

        // The random flag replaces the real list with generated test friends, after the real count
        // has already been logged.
        if (random)
        {
            list = FriendsTest.GetRandomFriendInfos();
            Debug.Log("Found friends to invite: " + list.Count);
        }

        // A missing popup prefab or a null list both fall back to the simple invite popup; onClose
        // reaches only that fallback.
        if (PopupExists() && list != null)
        {
            // With the popup present but friends unsupported, nothing is shown and only a log is
            // written.
            if (Friends.IsFriendsSupported())
            {
                var popup = PrefabLibrary.GetPreloadedPopup(typeof(InviteFriendsPopup)) as InviteFriendsPopup;
                popup.SetFriends(list);
                popup.StartAnimation();
            }
            else Debug.Log("No friends supported yet for this partner");
        }
        else
        {
            InviteFriendsSimplePopup.ShowPopup(onClose);
        }
    }

    /// <summary>
    /// Logs each friend, then passes the list to Friends.InviteFriendsFromList; used both for the
    /// checked batch and for single invites.
    /// </summary>
    private static void InvitedFriendsTestReturn(List<FriendInfo> list)
    {
        Debug.Log("Inviting friends:");
        foreach (var friendInfo in list)
        {
            Debug.Log(friendInfo);
        }
        Friends.InviteFriendsFromList(list);
    }

    protected override void ManualStart()
    {
        if (selectAll != null)
        {
            EventDelegate.Set(selectAll.onChange, SelectAll);
        }

        if (inviteAllButton != null)
            EventDelegate.Set(inviteAllButton.onClick, SendAllInvitations);
    }

    private void SelectAll()
    {
        // Flips the checkbox of every current button and inverts selectedAll. Since selectedAll
        // starts false and every button starts checked, the first toggle change unchecks all of
        // them.
        if (selectedAll)
        {
            foreach (var checkbox in friendButtonsList)
            {
                checkbox.SetCheckboxChecked(true);// change friend checked status
            }
            selectedAll = false;
        }
        else
        {
            foreach (var checkbox in friendButtonsList)
            {
                checkbox.SetCheckboxChecked(false);// change friend checked status
            }

            selectedAll = true;
        }
    }

    private void SendAllInvitations()
    {
        // Sends whatever is checked at the moment of the click, then closes the popup.
        InvitedFriendsTestReturn(checkedFriends);
        Close();
    }

    internal void SetFriends(List<FriendInfo> newfriendList)
    {
        friendList = newfriendList;
        // A reused popup drops the buttons and checks of its last showing.
        foreach (FriendButton button in friendButtonsList) Destroy(button.gameObject);
        checkedFriends.Clear();
        friendButtonsList = new List<FriendButton>();

        // count is both the layout slot and the cap counter; it is incremented before the check,
        // so with more than ten friends exactly MaxFriends buttons are built.
        int count = 0;

        SyncInvitedCount();

        // The template button sits inside the popup; it is kept inactive so only its clones
        // appear.
        NGUITools.SetActive(extistingFriendButtonPrefab.gameObject, false);
        foreach (FriendInfo friendInfo in friendList)
        {
            AddFriendButton(count, friendInfo);
            count++;

            if (count >= MaxFriends)
            {
                Debug.Log("Max friends displayed - recommend paging!");
                break;
            }
        }
    }

    private void Awake()
    {
        if (Application.isPlaying)
        {
            // Subscribed only in play mode; ManualOnDestroy removes the handler again.
            InviteEventButton.onChangeState += SyncInvitedCount;
        }
    }

    protected override void ManualOnDestroy()
    {
        InviteEventButton.onChangeState -= SyncInvitedCount;
    }

    private void SyncInvitedCount()
    {
        // Scans friend event configs that are not completed and need a positive friend count,
        // keeping the smallest and largest need. For example, open configs needing 5, 10 and 0
        // friends give countMin 5 and countMax 10, because the 0 is skipped.
        var count = The.progress.GetInvitedFriendsCount();
        var countMin = int.MaxValue;
        var countMax = int.MinValue;
        var hasConfigs = false;
        foreach (var config in FriendEventSetup.GetEventConfigs())
        {
            var cfg = config.Value;
            if (!cfg.ConditionCompleted() && cfg.friendCount > 0)
            {
                countMin = System.Math.Min(countMin, cfg.friendCount);
                countMax = System.Math.Max(countMax, cfg.friendCount);
                hasConfigs = true;
            }
        }

        if (hasConfigs)
        {
            // Format arguments: {0} is the invited count, {1} the largest and {2} the smallest
            // open requirement.
            invitedTotalLabel.text = string.Format(Localization.Get("InviteAndGetNextReward"), count, countMax, countMin);
        }
        else
        {
            // With no open config the label is hidden rather than emptied.
            NGUITools.SetActive(invitedTotalLabel.gameObject, false);
        }
    }

    /// <summary>
    /// Adds on check only when the friend is absent and removes on uncheck; removing an absent
    /// friend changes nothing.
    /// </summary>
    private void CheckboxCallback(FriendInfo friendInfo, bool Checked)
    {
        if (Checked)
        {
            if (!checkedFriends.Contains(friendInfo))
            {
                checkedFriends.Add(friendInfo);
            }
        }
        else
        {
            checkedFriends.Remove(friendInfo);
        }
    }

    private void AddFriendButton(int x, FriendInfo friendInfo)
    {
        // Clones the template under the friends panel and activates the clone, since the template
        // itself stays inactive.
        var newButton =
            NGUITools.AddChild(existingFriendsPanel,
                extistingFriendButtonPrefab.gameObject).GetComponent<FriendButton>();
        NGUITools.SetActive(newButton.gameObject, true);
        SetPosition(newButton, x);

        newButton.CheckboxCallback(CheckboxCallback);
        newButton.InviteCallback(InviteCallback);
        newButton.SetFriendInfo(friendInfo, MonsterKind.None, 100, 100);
        newButton.ManualStart();

        // Each new button starts checked: the friend is added to checkedFriends first, then
        // CheckboxCheck receives that list to show the box state.
        CheckboxCallback(newButton.friendInfo, true);
        newButton.CheckboxCheck(checkedFriends);

        // Lets a drag that starts on the button scroll the friends list.
        UIDragScrollView dragScrollView = newButton.gameObject.AddComponent<UIDragScrollView>();
        dragScrollView.scrollView = scrollView;

        friendButtonsList.Add(newButton);
    }

    private void InviteCallback(FriendInfo friendInfo)
    {
        // The per-button invite sends just this friend, regardless of checkboxes.
        InvitedFriendsTestReturn(new List<FriendInfo>() {friendInfo});
    }

    private void SetPosition(FriendButton friend, int x)
    {
        // Fills rows left to right using integer division: slot 4 with perRow 3, spacing 144 and
        // spacingY 190 lands in column 1, row 1, at (144, -190, -1); rows go downward.
        friend.transform.localPosition = new Vector3((x % perRow) * spacing, -(x / perRow) * (spacingY) , -1);
        friend.slotNumber = x;
    }
}
