/*
 * Shows the requirements blocking a level, one optional button per requirement kind, each synced
 * to the level config. ShowPopup opens it when the unlock state counts as locked, or in any state
 * when forced; without the prefab it only logs. UpdateRubiesAndFriends re-reads the unlock state:
 * while still locked it refreshes the buttons, otherwise it cancels the popup and runs onCheckBuy
 * so the caller can check again.
 */
using UnityEngine;
using I2.Loc;

public class LevelUnlockPopup : IngamePopup
{
    public LevelRequirementsButtonArtifact buttonArtifact;
    public LevelRequirementsButtonFriends buttonFriends;
    public LevelRequirementsButtonKeys buttonKeys;
    public LevelRequirementsButtonRuby buttonRuby;
    public LevelRequirementsButtonStars buttonStars;
    public LevelRequirementsButtonTime buttonTime;
    public LevelRequirementsButtonVip buttonVip;

    private LevelConfigAbstract currentLevelConfig;
    /// <summary>
    /// Run by ClosePopupAndRecheck after the popup is cancelled, once the level is no longer in a
    /// locked state.
    /// </summary>
    private System.Action onCheckBuy;

    private void UpdateRubiesAndFriends()
    {
        UnlockState state = ProgressLogic.GetLevelUnlockState(currentLevelConfig);
        // RequirementsNotMet, RequirementsMet and Locked keep the popup open and refresh it;
        // Unlocked, RequirementsMetUnlocked and any other state close it.
        if(state == UnlockState.RequirementsNotMet || state == UnlockState.RequirementsMet || state == UnlockState.Locked) SetTextes();
        else ClosePopupAndRecheck();
    }

    protected internal override bool AutofocusSetFromCode()
    {
        return true;
    }

    private void SetTextes()
    {
        // Each assigned button gets Cancel and the current onClose, then syncs to the level;
        // unassigned buttons are skipped. onClose is passed as a value here, so it must already be
        // set when this runs.
        if (buttonRuby != null)
        {
            buttonRuby.SetActions(Cancel, onClose);
            buttonRuby.Sync(currentLevelConfig);
        }
        if (buttonFriends != null)
        {
            buttonFriends.SetActions(Cancel, onClose);
            buttonFriends.Sync(currentLevelConfig);
        }
        if (buttonStars != null)
        {
            buttonStars.SetActions(Cancel, onClose);
            buttonStars.Sync(currentLevelConfig);
        }
        if (buttonTime != null)
        {
            buttonTime.SetActions(Cancel, onClose);
            buttonTime.Sync(currentLevelConfig);
        }
        if (buttonKeys != null)
        {
            buttonKeys.SetActions(Cancel, onClose);
            buttonKeys.Sync(currentLevelConfig);
        }
        if (buttonArtifact != null)
        {
            buttonArtifact.SetActions(Cancel, onClose);
            buttonArtifact.Sync(currentLevelConfig);
        }
        if (buttonVip != null)
        {
            buttonVip.SetActions(Cancel, onClose);
            buttonVip.Sync(currentLevelConfig);
        }
    }

    private void ClosePopupAndRecheck()
    {
        Cancel();
        if (onCheckBuy != null) onCheckBuy();
    }

    internal void SetLevel(LevelConfigAbstract newCurrentLevelConfig)
    {
        currentLevelConfig = newCurrentLevelConfig;
        SetTextes();
    }

    public void SetUnitTexture(UI2DSprite unitTexture, MonsterKind unitMonsterKind)
    {
        // unitMonsterKind is passed by ref, so SetTexture may change only this local copy; the
        // caller's value stays as it was.
        VersusImages.SetTexture(unitTexture, ref unitMonsterKind, VersusImageKind.Small);
        var twp = unitTexture.GetComponent<TweenPosition>();
        if (twp != null)
        {
            // Rewinds the position tween to its start and plays it forward, so every call replays
            // it from the beginning.
            twp.tweenFactor = 0;
            twp.PlayForward();
            twp.enabled = true;
        }
    }

    private void InitButtons()
    {
    }

    public static bool PopupExists()
    {
        return PrefabLibrary.PopupExists(typeof(LevelUnlockPopup));
    }

    public static void ShowPopup(LevelConfigAbstract currentLevelConfig, System.Action onCheckBuy, System.Action onClose, bool forced = false)
    {
        if (PopupExists())
        {
            if (MustShowLockedPopup(currentLevelConfig))
            {
                Debug.Log("Show level locked Popup for level:" + currentLevelConfig);
                var popup = PrefabLibrary.GetPreloadedPopup(typeof(LevelUnlockPopup)) as LevelUnlockPopup;
                // onCheckBuy and onClose are set before SetLevel because SetTextes hands the
                // current onClose to each button.
                popup.onCheckBuy = onCheckBuy;
                popup.onClose = onClose;
                popup.SetLevel(currentLevelConfig);
                popup.InitButtons();
                popup.StartAnimation();
            }
            else if (forced)
            {
                Debug.Log("Forced: Show campaitn locked Popup for campaign:" + currentLevelConfig);
                var popup = PrefabLibrary.GetPreloadedPopup(typeof(LevelUnlockPopup)) as LevelUnlockPopup;
                popup.onCheckBuy = onCheckBuy;
                popup.onClose = onClose;
                popup.SetLevel(currentLevelConfig);
                popup.InitButtons();
                popup.StartAnimation();
            }
            else
            {
                Debug.Log("Level already fits level requirements! How did i get there?");          
            }
        }
        else
        {
            // Without the prefab nothing is shown; these branches only choose the log message and
            // level.
            if (MustShowLockedPopup(currentLevelConfig))
            {
                Debug.LogWarning("No popup found for unlocking level:" + currentLevelConfig);
            }
            else if (forced)
            {
                Debug.LogWarning("No popup found for forced unlocking level:" + currentLevelConfig);
            }
            else
            {
                Debug.Log("Level already fits level requirements! How did i get there?");
            }

        }
    }

    /// <summary>
    /// True for RequirementsMet, RequirementsNotMet and Locked; Unlocked, RequirementsMetUnlocked
    /// and any unlisted state give false.
    /// </summary>
    internal static bool MustShowLockedPopup(LevelConfigAbstract currentLevelConfig)
    {
        UnlockState state = ProgressLogic.GetLevelUnlockState(currentLevelConfig);

        switch (state)
        {
            case UnlockState.Unlocked: return false;
            case UnlockState.RequirementsMetUnlocked: return false;
            case UnlockState.RequirementsMet: return true;
            case UnlockState.RequirementsNotMet: return true;
            case UnlockState.Locked: return true;
        }
        return false;
    }
}
