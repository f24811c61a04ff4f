/*
 * Keeps a static registry of popup prefabs grouped by their runtime type, and hands out instances
 * of them. ManualAwake feeds the inspector list into the registry through AddRaw, which fills only
 * an empty registry. GetPopup picks the prefab variant that suits the current screen.
 * GetPreloadedPopup either reuses the cached instance after resetting it, or instantiates a hidden
 * copy under the popup parent; PreloadAllPopups fills that cache for each registered type. The
 * registry and the cache are static, so every PopupManager and every caller share them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using UnityEngine;

public class PopupManager : MonoBehaviour
{
    /// <summary>
    /// Prefabs assigned in the inspector; the list may contain null entries, which AddRaw and
    /// GetIntegrityCheckError both skip.
    /// </summary>
    public List<IngamePopup> Popups;

    /// <summary>
    /// Registered prefabs keyed by concrete runtime type. One type can hold several prefabs, and
    /// GetPopup chooses between them by minWideScreenWidth.
    /// </summary>
    private static Dictionary<Type, List<IngamePopup>> popups = new Dictionary<Type, List<IngamePopup>>();
    /// <summary>
    /// One live instance per type, filled by PreloadAllPopups. IsPreloaded drops entries whose
    /// object has been destroyed when it next checks them.
    /// </summary>
    private static Dictionary<Type, IngamePopup> preloadedPopups = new Dictionary<Type, IngamePopup>();

    internal  void ManualAwake()
    {
        // Ignored with a warning if the registry already holds entries, for example from an
        // earlier PrefabConfig.
        AddRaw(Popups);
    }

    private static bool IsPreloaded(Type type)
    {
        if (preloadedPopups.ContainsKey(type))
        {
            // Unity's overloaded equality reports a destroyed object as null, so a destroyed
            // instance is removed here and counts as not preloaded.
            if (preloadedPopups[type] == null)
            {
                preloadedPopups.Remove(type);
                return false;
            }

            return true;
        }

        return false;
    }

    private static IngamePopup GetPreloaded(Type type)
    {
        return preloadedPopups[type];
    }

    /// <summary>
    /// Makes one hidden copy of each registered popup type under the popup parent, for
    /// GetPreloadedPopup to reuse.
    /// </summary>
    public static void PreloadAllPopups()
    {
        foreach (Type type in popups.Keys.ToList())
        {
            if (!IsPreloaded(type))
            {
                // The type is not preloaded, so this call instantiates a new inactive copy, which
                // is then cached. A type with no usable prefab yields null and is skipped.
                IngamePopup ingamePopup = GetPreloadedPopup(type);
                if (ingamePopup != null)
                {
                    preloadedPopups[type] = ingamePopup;
                }
            }
        }
    }

    public static IngamePopup GetPreloadedPopup(Type type)
    {
        if (IsPreloaded(type))
        {
            IngamePopup ingamePopup = GetPreloaded(type);
            // Reset runs on every reuse of the cached instance; a new copy from the branch below
            // is returned without it.
            ingamePopup.Reset();
            return ingamePopup;
        }
        else
        {
            // Logs an error and returns null when the type is not registered.
            IngamePopup popup = GetPopup(type);
            if (popup == null)
            {
                return null;
            }

            // The new copy is not put into preloadedPopups here. Only PreloadAllPopups stores it,
            // so other callers get a fresh inactive copy on each call.
            IngamePopup ingamePopup = NGUITools.AddChild(GuiBase.GetPopupParent(), popup.gameObject).GetComponent<IngamePopup>();
            // Left inactive; showing it is up to the caller.
            ingamePopup.gameObject.SetActive(false);

            return ingamePopup;
        }
    }

    public static bool HasPopupAutoFocus(IngamePopup ingamePopup)
    {
        if (ingamePopup.AutoFocusButton != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only when the popup has no AutoFocusButton and owns at least one UIButton, inactive
    /// ones included, that is neither its CloseCross nor its CloseButton. The first such button is
    /// logged.
    /// </summary>
    public static bool HasPopupAutoFocusOtherButtons(IngamePopup ingamePopup)
    {
        if (ingamePopup.AutoFocusButton == null)
        {
            UIButton[] uiButtons = ingamePopup.GetComponentsInChildren<UIButton>(true);
            foreach (UIButton uiButton in uiButtons)
            {
                if (ingamePopup.CloseCross != null && uiButton.gameObject == ingamePopup.CloseCross.gameObject)
                {
                    continue;
                }

                if (ingamePopup.CloseButton != null && uiButton.gameObject == ingamePopup.CloseButton.gameObject)
                {
                    continue;
                }

                UnityEngine.Debug.Log("Button for autofocus found:" + ingamePopup.name + ":" + uiButton.name);
                return true;
            }

            return false;
        }
        else
        {
            // There is already a auto focus button!
            return false;
        }
    }

    /// <summary>
    /// With warnings set to false, a missing type returns null without logging, which PopupExists
    /// relies on.
    /// </summary>
    public static IngamePopup GetPopup(Type type, bool warnings=true)
    {
        List<IngamePopup> found;

        if (popups.TryGetValue(type, out found))
        {
            if (found.Count > 0)
            {
                if (found.Count == 1)
                {
                    return found[0];
                }
                else
                {
                    // With several variants, the list is sorted from the largest
                    // minWideScreenWidth down, and the first one that ScreenSizeListener.Fits
                    // wins. For example, variants at 1280, 960 and 0 are tried in that order. The
                    // sort reorders the registry's own list.
                    found.Sort(delegate(IngamePopup x, IngamePopup y)
                    {
                        return y.minWideScreenWidth.CompareTo(x.minWideScreenWidth);
                    });

					StringBuilder sb = new StringBuilder(120);
					foreach (IngamePopup ingamePopup in found)
					{
                        if (ScreenSizeListener.Fits(ingamePopup))
						{
							return ingamePopup;
						}
						sb.Append(" " + ingamePopup.name);
					}

					Debug.LogWarning("Multiple popups of type " + type + " found: " + sb.ToString() + ", but noone is matching wideScreen..");
					// When no variant fits, it logs all the names it tried and falls back to the
					// variant with the largest minWideScreenWidth.
					return found[0];
                }
            }
        }

        // Reached for an unregistered type or for a type whose list is empty.
        if (warnings)
            UnityEngine.Debug.LogError("Cannot find popup from " + popups.Count + ": " + type);
        return null;
    }

    public static bool PopupExists(Type type)
    {
        if (GetPopup(type, false) != null)
        {
            return true;
        }
        return false;
    }

    public static void AddRaw(List<IngamePopup> ingamePopups)
    {
        // The registry is filled once. Any later call while it holds entries is ignored with a
        // warning, so the first caller's prefabs stay.
        if (popups.Count > 0)
        {
            UnityEngine.Debug.LogWarning("Adding raw to FULL popup manager");
            return;
        }

        popups.Clear();
        foreach (IngamePopup ingamePopup in ingamePopups)
        {
            if (ingamePopup == null)
                continue;
            // Grouping by GetType gives each subclass its own key. For example, two prefabs of one
            // popup class end up in a single two-item list.
            if (!popups.ContainsKey(ingamePopup.GetType()))
            {
                popups[ingamePopup.GetType()] = new List<IngamePopup>();
            }
            popups[ingamePopup.GetType()].Add(ingamePopup);
        }
    }

    /// <summary>
    /// Returns null when all checks pass, otherwise one line per problem. An empty inspector list
    /// returns early with its own message.
    /// </summary>
    public string GetIntegrityCheckError()
    {
        if (Popups.Count == 0)
        {
            return "No popups found!!";
        }

        string integrityCheckError = string.Empty;

        // Types that must appear at least once in Popups.
        List<Type> PopupsToBeFound = new List<Type>();
        PopupsToBeFound.Add(typeof(SpecialOfferPopup));
        PopupsToBeFound.Add(typeof(MenuSettingsPopup));


        // Types that must not appear, each mapped to the reason added to the report.
        Dictionary<Type, string> deprecatedPopups = new Dictionary<Type, string>();
        deprecatedPopups.Add(typeof(WorldMapPopup), "Use worldmap scene for worldmap now");
        deprecatedPopups.Add(typeof(SpellShopPopup), "Not using spell shop YET");
        deprecatedPopups.Add(typeof(CampaignUnlockPopup), "Canpaign unlock stuff is obsolete");
        deprecatedPopups.Add(typeof(BuyGoldBigScreenNew), "Not using gold popups yet. Only Ruby popups");
        deprecatedPopups.Add(typeof(BuyGoldScreenNew), "Not using gold popups yet. Only Ruby popups");
        deprecatedPopups.Add(typeof(BonusPopupStars), "Not using stars popups yet. Only Ruby popups");
        deprecatedPopups.Add(typeof(BonusPopupGold), "Not using stars popups yet. Only Ruby popups");
        deprecatedPopups.Add(typeof(BuyStarsPopup), "Not using stars popups yet. Only Ruby popups");
        deprecatedPopups.Add(typeof(BuyStarsScreenPopup), "Not using stars popups yet. Only Ruby popups");
        deprecatedPopups.Add(typeof(NotEnoughGoldPopup), "Not using gold popups yet. Only Ruby popups");
        deprecatedPopups.Add(typeof(ReportBugPopup), "Not using gold popups yet. Only Ruby popups");
        deprecatedPopups.Add(typeof(PaymentErrorPopup), "Outdated popup");


        foreach (Type popupToBeFound in PopupsToBeFound)
        {
            bool found = false;
            foreach (IngamePopup popup in Popups)
            {
                if (popup == null)
                    continue;
                if (popup.GetType() == popupToBeFound)
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                integrityCheckError += " Popup not found:" + popupToBeFound + "\r\n";
            }
        }

        // A deprecated type is reported once, however many prefabs of it are listed.
        foreach (KeyValuePair<Type, string> pair in deprecatedPopups)
        {
            Type popupToBeFound = pair.Key;
            foreach (IngamePopup popup in Popups)
            {
                if (popup == null)
                    continue;
                if (popup.GetType() == popupToBeFound)
                {
                    integrityCheckError += " Outdated Popup Found:" + popupToBeFound + ": " + pair.Value + "\r\n";
                    break;
                }
            }
        }

        if (!string.IsNullOrEmpty(integrityCheckError))
            return integrityCheckError;

        return null;
    }

}
