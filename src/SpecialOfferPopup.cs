/*
 * Shows a timed special offer with a buy button and a countdown. ShowPopup rejects a null offer or
 * a missing or non-positive duration, then takes one of two paths: an offer with an image goes
 * through ShowPopupWithTexture, which allows one such showing at a time, and any other offer goes
 * through ShowPopupNoTexture, which binds the offer to the buy button and optional view. Both
 * paths run Init, which stores the time-left function, focuses the buy button and starts the
 * countdown that closes the popup when time runs out. Star particles stay off until the opening
 * animation has started.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using I2.Loc;

/// <summary>
/// Serializable pair of reward image and counter objects, edited in the inspector.
/// </summary>
[Serializable]
public class OfferRewardEntry
{
    //popup reward panel image
    public GameObject rewardImage;

    //popup reward panel text
    public GameObject rewardCounter;
}

public class SpecialOfferPopup : IngamePopup
{
    public CountDown remainingTimer;
    public ParticleSystem starParticleSystem;

    public GameObject rewardPanel;
    public List<OfferRewardEntry> rewardPanels;
    public SpecialOfferView offerView;

    [Required] public BuyScreenButton buyScreenButton;
    private OfferData activeOffer;

    public GameObject loading;
    public UITexture photoTexture; //image for custom special offer
    private Texture2D mTex;

    /// <summary>
    /// Read by GetTimerLeft for the time left; when null, the time left counts as 0.
    /// </summary>
    private Func<float> getTimerFunction = null;
    /// <summary>
    /// Static guard: set when a texture showing starts and cleared by its onClose wrapper, so a
    /// second texture call returns immediately meanwhile.
    /// </summary>
    private static bool showingWithTexture = false;

    protected override void ManualAwake()
    {
        if (starParticleSystem != null)
        {
            starParticleSystem.Stop();
            var em = starParticleSystem.emission;
            em.enabled = false;
        }
    }

    protected override void AfterStartAnimation()
    {
        if (starParticleSystem != null)
        {
            starParticleSystem.Play();
            var em = starParticleSystem.emission;
            em.enabled = true;
        }
    }
    public static bool PopupExists()
    {
        return PrefabLibrary.PopupExists(typeof (SpecialOfferPopup));
    }

    public static void ShowPopup(OfferData activeOffer, System.Func<float> duration = null)
    {
        if (activeOffer == null)
        {
            Debug.LogError("Cannot show Special Offer Popup: no active offer");
            return;
        }
        // duration is invoked here once just to check it; a null function or a result of 0 or less
        // stops the popup with an error log.
        if (duration == null || duration() <= 0)
        {
            Debug.LogError("Cannot show Special Offer Popup: no time");
            return;
        }
        if (activeOffer.Image != null)
        {
            ShowPopupWithTexture(activeOffer.Image, duration);
        }
        else
        {
            ShowPopupNoTexture(activeOffer, duration);
        }
    }

    public static void ShowPopupWithTexture(Texture2D image, System.Func<float> getUpdatedTimer = null, System.Action onClose = null)
    {
        if (showingWithTexture) return;
        if (PopupExists())
        {
            var popup = PrefabLibrary.GetPreloadedPopup(typeof(SpecialOfferPopup)) as SpecialOfferPopup;
            // Wraps the caller's onClose so the guard is cleared before that callback runs.
            popup.onClose = () => { showingWithTexture = false; if (onClose != null) onClose(); };
            showingWithTexture = true;
            // This path calls no StartAnimation itself; SetTexture starts the animation once the
            // image is applied.
            popup.InitTexture(image, getUpdatedTimer);
        }
        else
        {
            Debug.Log("SpecialOfferPopup not found!");
        }
    }

    public static void ShowPopupNoTexture(OfferData activeOffer, System.Func<float> getUpdatedTimer = null, System.Action onClose = null)
    {
        if (PopupExists())
        {
            var popup = PrefabLibrary.GetPreloadedPopup(typeof(SpecialOfferPopup)) as SpecialOfferPopup;
            popup.Init(getUpdatedTimer);
            popup.InitOfferData(activeOffer);
            popup.onClose = onClose;
            popup.StartAnimation();
        }
        else
        {
            Debug.Log("SpecialOfferPopup not found!");
        }
    }

    private float GetTimerLeft()
    {
        if (getTimerFunction != null)
        {
            return getTimerFunction();
        }
        return 0;
    }

    private void ReSyncTimer()
    {
        // Restarts the countdown from the current time left and registers itself as the sync
        // action, so each sync re-reads getTimerFunction; the countdown's end action closes the
        // popup. With no time left it closes at once, and with no timer assigned it does nothing.
        float timerLeft = GetTimerLeft();
        if (remainingTimer != null)
        {
            if (timerLeft > 0) {
                remainingTimer.SetTimer(timerLeft, 0);
                remainingTimer.SetSyncAction(ReSyncTimer);
                remainingTimer.action = Close;
            }
            else
            {
                Close();
            }
        }
    }
    private void InitOfferData(OfferData newActiveOffer)
    {
        activeOffer = newActiveOffer;
        // The buy button receives the offer, is initialised with the origin product, and gets
        // BuySale as its action.
        buyScreenButton.SetOffer(activeOffer);
        buyScreenButton.Init(activeOffer.originProductId);
        buyScreenButton.SetAction(BuySale);
        if(offerView != null) offerView.InitOfferData(this, newActiveOffer);
    }

    private void Init(Func<float> getUpdatedTimer = null)
    {
        getTimerFunction = getUpdatedTimer;
        AutoFocusButton.Set(buyScreenButton.gameObject);
        ReSyncTimer();
    }

    protected internal override bool AutofocusSetFromCode()
    {
        return true;
    }

    private void InitTexture(Texture2D image, Func<float> getUpdatedTimer = null)
    {
        Init(getUpdatedTimer);
        if (photoTexture != null)
        {
            // Fully transparent until SetTexture applies the image and sets the color to white.
            photoTexture.color = new Color(1.0f,1.0f,1.0f,0.0f);
        }
            mTex = image;
        // A null image closes the popup instead of showing it.
        if (mTex != null)
            SetTexture();
        else
            Close();
    }

    private void StartPopup()
    {
        StartAnimation();
    }

    private void SetTexture()
    {
        if (photoTexture != null)
        {
            // Clamp wrap mode, full color and pixel-perfect size are applied before the opening
            // animation starts.
            mTex.wrapMode = TextureWrapMode.Clamp;
            photoTexture.mainTexture = mTex;
            photoTexture.color = Color.white;
            photoTexture.MakePixelPerfect();
            StartPopup();
        }
        else
        {
            Debug.LogWarning("Texture for popup loaded, but UItexture or Renderer already destroyed");
            Close();
        }
        // The loading indicator is hidden on both outcomes.
        NGUITools.SetActiveSelf(loading, false);
    }

    private void BuySale()
    {
        // Buys the origin product, while the statistics event reports the target product id.
        BuySale(activeOffer.originProductId);
    }

    private void BuySale(PurchaseKind type)
    {
        Debug.Log("BUYING @ SPECIAL OFFER: purchase type "+type);
        Payments.Purchase(type);
        StatisticCollector.SendEventHit("SpecialSale", activeOffer.targetProductId.ToString(), "BuyClick", -1);
        Close();
    }


    // -- tests

    public static void ShowTestPopup()
    {
        // Test helper: a random offer and duration go through the normal ShowPopup checks, then
        // the offer's JSON is logged.
        OfferData activeOffer = GuiTestUtils.GetRandomSpecialOffer();
        var duration = GuiTestUtils.GetRandomSpecialOfferDuration();
        ShowPopup(activeOffer, duration);
        Debug.Log(activeOffer.SerializeJson());
    }
}

/// <summary>
/// Serializable pairing of a purchase kind with a sprite, for lists edited in the inspector.
/// </summary>
[Serializable]
public class PurchaseKindTextureEntry
{
    public PurchaseKind purchaseKind;
    public Sprite image;
}
