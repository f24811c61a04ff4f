/*
 * Offers to unlock a level whose requirements are already met, listing up to three friends with
 * their scores on that level. ShowPopup fills the preloaded popup via SetLevel, which builds the
 * friend rows and binds the unlock button; without the prefab the level is unlocked directly.
 * Unlocking records the level in progress, opens the difficulty selector with the same onClose,
 * and then clears the friend key list.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelUnlockFitsPopup : IngamePopup
{
    public UIButton unlockButton;
    [Required("Musc be inside popup (Can be created from prefab 'FriendScoreTemplateSmall.prefab', that must be removed afterwards)")]
    public FriendScore friendScorePrefab;
    public GameObject friendListPanel;
    private LevelConfigAbstract currentLevelConfig;
    public UIGrid ButtonGrid;

    private List<FriendScore> friendScores = new List<FriendScore>();

    internal void SetLevel(LevelConfigAbstract newCurrentLevelConfig)
    {
        currentLevelConfig = newCurrentLevelConfig;
        AddFriends();
        // EventDelegate.Set replaces earlier handlers, so showing the popup again still binds
        // UnlockLevel only once.
        EventDelegate.Set(unlockButton.onClick, UnlockLevel);
    }

    private void AddFriends()
    {
        if (friendScorePrefab == null)
        {
            Debug.LogWarning("scorePrefab not set");
            return;
        }
        if (friendListPanel == null)
        {
            Debug.LogWarning("friendListPanel not set");
            return;
        }
        // A reused popup drops the rows of its last showing.
        foreach (FriendScore old in friendScores) Destroy(old.gameObject);
        friendScores.Clear();
        // The row template sits inside the popup and is kept inactive; only its clones are shown.
        NGUITools.SetActive(friendScorePrefab.gameObject, false);
        var count = 0;
        foreach (FriendInfo friendInfo in Friends.ListFriendsKeys())
        {
            int score = ProgressLogic.GetScore(friendInfo, currentLevelConfig);

            var newFriend =
                NGUITools.AddChild(friendListPanel,
                    friendScorePrefab.gameObject).GetComponent<FriendScore>();
            NGUITools.SetActive(newFriend.gameObject, true);

            newFriend.SetFriendInfo(friendInfo);
            newFriend.SetPlace(-1); // we don`t have real place because not count in really
            newFriend.SetScore(score);

            friendScores.Add(newFriend);

            count++;
            // count is incremented before the test, so the loop stops after the third friend: at
            // most three rows.
            if(count>2) break;
        }

        // Lays out the newly added rows in the grid when one is assigned.
        if (ButtonGrid != null) ButtonGrid.Reposition();
    }

    private void UnlockLevel()
    {
        // The popup is cancelled first; its onClose is passed on explicitly to the difficulty
        // selector.
        Cancel();
        UnlockLevelStatic(currentLevelConfig, onClose);
    }

    private static void UnlockLevelStatic(LevelConfigAbstract currentLevelConfig, System.Action onClose)
    {
        ProgressLogic.UnlockLevel(currentLevelConfig.Campaign, currentLevelConfig.Index);

        DifficultySelectorPopup.ShowPopup(currentLevelConfig, onClose);
        
        // Clearing comes last, after the unlock and the difficulty selector call.
        Friends.ClearFriendsKeys(); // If all friends that were candidates to unlock us, were used - clear this candidate list
    }

    public static bool PopupExists()
    {
        return PrefabLibrary.PopupExists(typeof(LevelUnlockFitsPopup));
    }

    public static void ShowPopup(LevelConfigAbstract currentLevelConfig, System.Action onClose)
    {
        if (PopupExists())
        {
            Debug.Log("Show level locked fits Popup for level:" + currentLevelConfig);
            // Any state other than RequirementsMet only produces an error log; the popup is still
            // shown.
            if (!MustShowUnLockedPopup(currentLevelConfig)) Debug.LogError("Dont need to show popup!");

            var popup = PrefabLibrary.GetPreloadedPopup(typeof (LevelUnlockFitsPopup)) as LevelUnlockFitsPopup;
            popup.SetLevel(currentLevelConfig);
            popup.onClose = onClose;
            popup.StartAnimation();
        }
        else
        {
            UnlockLevelStatic(currentLevelConfig, onClose);
        }
    }

    /// <summary>
    /// True only for RequirementsMet; every other state, including values not listed, gives false.
    /// </summary>
    private static bool MustShowUnLockedPopup(LevelConfigAbstract currentLevelConfig)
    {
        UnlockState state = ProgressLogic.GetLevelUnlockState(currentLevelConfig);

        switch (state)
        {
            case UnlockState.Unlocked: return false;
            case UnlockState.RequirementsMetUnlocked: return false;
            case UnlockState.RequirementsNotMet: return false;
            case UnlockState.Locked: return false;
            case UnlockState.RequirementsMet: return true;
        }
        return false;
    }
}
