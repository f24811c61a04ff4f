/*
 * Bootstraps the game's online layer through one persistent singleton GameObject that also hosts
 * the save, server and payment-service components. Init runs the full setup once. A coroutine then
 * fetches a lobby address, creates the payment service and waits with a progress bar for
 * authorization, twice when a partner login exists, before starting wealth, saves, custom prices
 * and a store version check. Once saves are ready, a ping loop polls the server for bonuses, gifts
 * and the logging level, and backs off when the server reports overload. Static helpers forward to
 * the current payment service, apply special events and convert rubies into gold or stars, while
 * IntegrationCallbacks holds replaceable UI hooks.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using JsonObject = Boomlagoon.JSON.JsonObject;
using LitJson;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Integration : MonoBehaviour
{
	/// <summary>
	/// Guards Init. It stays false until the first full setup gets past the callback check, and
	/// Deactivate resets it so the next Init repeats the whole setup.
	/// </summary>
	private static bool initialized;

	/// <summary>
	/// Holds the unexpired custom prices from the server. ProcessCustomPrices replaces the contents
	/// only after a successful decode; otherwise the previous entries stay.
	/// </summary>
	public static List<CustomPrice> customPrices = new List<CustomPrice>();

	/// <summary>
	/// Singleton created lazily by CreateInstance; every coroutine in this class is started on it
	/// through the static StartCoroutine.
	/// </summary>
	public static Integration instance;
	/// <summary>
	/// Set when a ping reply reports server overload. While it is set, PingCoroutine waits 120
	/// seconds between pings instead of the partner's delay.
	/// </summary>
	private bool lightMode;
	/// <summary>
	/// The last FAST_REFILL event applied. It stays null until one arrives, and a later one
	/// replaces it.
	/// </summary>
	private static SpecialEvent fastRefill = null;

	/// <summary>
	/// Returns false when no fast-refill event has been applied; otherwise it defers to the event's
	/// own Active check.
	/// </summary>
	public static bool FastRefillActive()
	{
		if (fastRefill == null)
		{
			return false;
		}

		return fastRefill.Active();
	}

	/// <summary>
	/// Clears the guard and the current authorization, then destroys the singleton GameObject. That
	/// removes every component added to it (saves, server, payment services), so the next Init
	/// starts from scratch.
	/// </summary>
	public static void Deactivate()
	{
		initialized = false;
		Auth.currentAuth = null;
		if (instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	/// <summary>
	/// Only the first call runs the full setup. Later calls re-notify progress readiness for
	/// campaign games with ready saves, restart the ping loop and show the gifts popup; that branch
	/// relies on the singleton existing.
	/// </summary>
	public static void Init()
	{
		if (initialized)
		{
			if (The.gameKind == GameKind.Campaign && Saves.isReady)
			{
				IntegrationCallbacks.OnProgressReady();
			}
			
			OnAuthorizationSuccessSaveReady();
			ShowGiftsAndBonusesPopup();
		}
		else
		{
			InitializeAdjust();
			InitializeIxty();
			// This runs before initialized is set, so a missing hook in the editor throws out of
			// Init and the next call repeats the full setup.
			CheckCallbacks();

			initialized = true;
			CommonScript.SetDeviceID();
			StatisticCollector.Init();
		
			CreateInstance();
			// The saves and server components live on the singleton, so Deactivate destroys them
			// together with it.
			OnlineSaves.SetInstance(instance.gameObject.AddComponent<OnlineSaves>());
			Server.SetInstance(instance.gameObject.AddComponent<Server>());
			// Goes through the static StartCoroutine, which runs the routine on the singleton just
			// created.
			StartCoroutine(instance.InitSystemCoroutine());
		}
	}
	
	/// <summary>
	/// Initializes the Adjust SDK only when a token is configured; any exception is only logged, so
	/// Init carries on.
	/// </summary>
	private static void InitializeAdjust()
	{
		try
		{
			if (!string.IsNullOrEmpty(The.config.adjustToken))
			{
				com.adjust.sdk.Adjust.Init(The.config.adjustToken);
			}
		}
		catch (Exception e)
		{
			Debug.Log("Error while initializing Adjust sdk: " + e);
		}
	}
	
	private static void InitializeIxty()
	{
		try
		{
			if (!string.IsNullOrEmpty(The.config.ixtyKey))
			{
				Ixty.Init(The.config.ixtyKey, The.config.ixtySecret, true, null);
				Ixty.LogSessionStart();
			}
		}
		catch (Exception e)
		{
			Debug.LogError("Error initializing IXTY " + e);
			// Clearing the key makes a later InitializeIxty skip the SDK instead of failing again.
			The.config.ixtyKey = null;
		}
	}

	/// <summary>
	/// Editor-only check. Both hooks have defaults in IntegrationCallbacks, so it throws only if
	/// something has assigned null to one of them.
	/// </summary>
	private static void CheckCallbacks()
	{
		if (!Application.isEditor)
		{
			return;
		}

		if (IntegrationCallbacks.ShowGiftsAndBonusesPopup == null)
		{
			Debug.LogError("IntegrationCallbacks.ShowGiftsAndBonusesPopup is not set");
			throw new Exception("IntegrationCallbacks.ShowGiftsAndBonusesPopup is not set");
		}

		if (IntegrationCallbacks.OnRubiesChanged == null)
		{
			Debug.LogError("IntegrationCallbacks.OnRubiesChanged is not set");
			throw new Exception("IntegrationCallbacks.OnRubiesChanged is not set");
		}
	}

	/// <summary>
	/// Creates the singleton at most once, on a GameObject kept across scene loads. Callers that
	/// need it, including the static StartCoroutine, call this first.
	/// </summary>
	public static void CreateInstance()
	{
		if (instance == null)
		{
			var integrationServiceObject = new GameObject("IntegrationService");
			DontDestroyOnLoad(integrationServiceObject);
			instance = integrationServiceObject.AddComponent<Integration>();
		}
	}

	/// <summary>
	/// Steps run in sequence: the lobby fetch finishes before the payment service is created. The
	/// three null checks below abort the rest of startup (auth wait, saves, prices, version check)
	/// if creation left anything unset.
	/// </summary>
	IEnumerator InitSystemCoroutine()
	{
		DeviceUniqueIdentifier.Get();

		yield return StartCoroutine(FetchLobbyUrlCoroutine());

		//Proper payment service must be set first before any OnAuthorized events
		Payments.CreatePaymentService(instance.gameObject);
		Wealth.Init();
		Payments.InitPaymentService();

		if (IntegrationCallbacks.OnPaymentSystemInit != null)
		{
			IntegrationCallbacks.OnPaymentSystemInit();
		}

		if (The.paymentService == null)
		{
			Debug.LogError("Payment Service = null");
			yield break;
		}

		if (Wealth.playerWealth == null)
		{
			Debug.LogError("playerWealth = null");
			yield break;
		}

		if (The.partnerSetup.currentPartnerConfig == null)
		{
			Debug.LogError("The.partnerSetup.currentPartnerConfig = null");
			yield break;
		}

		// The auth wait ends when the timeout passes, an auth object appears or Auth is marked
		// ready. The progress bar is shown only when the loop will run at least once, and it is
		// hidden again afterwards.
		RealTimer authTimeout = new RealTimer(The.paymentService.GetAuthTimeout());
		bool progressShown = false;

		if (!authTimeout.IsEnded() && Auth.currentAuth == null && Auth.isReady == false)
		{
			GuiBase.ShowProgress();
			progressShown = true;
		}

		while (!authTimeout.IsEnded() && Auth.currentAuth == null && Auth.isReady == false)
		{
			// GetCompletePercent drives the bar each frame, so it fills as the timeout elapses.
			GuiBase.SetProgress(authTimeout.GetCompletePercent());
			yield return null;
		}

		if (progressShown)
		{
			GuiBase.HideProgress();
			progressShown = false;
		}

		if (authTimeout.IsEnded())
		{
			Debug.Log("Auth timeout from " + The.paymentService.GetType() + " timeout:" + The.paymentService.GetAuthTimeout());
		}

		if (Auth.isReady)
		{
			Debug.Log("Payments initialised");
		}
		
		// With a stored partner login, the first result is discarded and the partner's payment
		// service is installed. A second wait of the same form then runs with that service's own
		// timeout.
		if (Auth.HasLogedInWithPartner())
		{
			// Cleared before switching so the second wait loop cannot exit at once on the earlier
			// result.
			Auth.currentAuth = null;
			Auth.isReady = false;
			SwitchPaymentSystem(Auth.GetAuthorizationInfo().GetPartnerKind());
			
			authTimeout = new RealTimer(The.paymentService.GetAuthTimeout());
			if (!authTimeout.IsEnded() && Auth.currentAuth == null && Auth.isReady == false)
			{
				GuiBase.ShowProgress();
				progressShown = true;
			}
	
			while (!authTimeout.IsEnded() && Auth.currentAuth == null && Auth.isReady == false)
			{
				GuiBase.SetProgress(authTimeout.GetCompletePercent());
				yield return null;
			}
	
			if (progressShown)
			{
				GuiBase.HideProgress();
				progressShown = false;
			}
	
			if (authTimeout.IsEnded())
			{
				Debug.Log("Auth timeout partner from " + The.paymentService.GetType() + " timeout:" + The.paymentService.GetAuthTimeout());
			}
		}
		else
		{
			Debug.Log("Auth.HasLogedInWithPartner = false");
		}

		// This is the failure path, when authorization is enabled but none arrived. Auth is still
		// marked ready so startup goes on, and only on this path does this coroutine request
		// special events.
		if (Auth.currentAuth == null && Auth.IsAuthEnabled())
		{
			Debug.Log(Localization.Get("ServerAuthorizationFailed"));
			IntegrationCallbacks.OnConnectionFailed("Failed to authorize");

			Auth.SetReady();
			StatisticCollector.Error(LogType.Warning, "FailedToAuthorize", null, true);

			ProcessSpecialEvents();
		}

		// Reached on both paths after the auth wait, so wealth, saves, prices and the version
		// check start whether or not authorization succeeded.
		Wealth.OnAuthorized();

		if (The.gameKind == GameKind.Campaign)
		{
			Debug.Log("Initializing saves...");
			// Only campaign games initialize online saves; other kinds skip them.
			OnlineSaves.Init();
		}

		ProcessCustomPrices();
		
		CheckVersion();
	}

	/// <summary>
	/// Authorized players get events from the server, and expired ones are skipped before applying.
	/// A failed decode returns before challenges are invalidated, so the existing ones survive.
	/// Without authorization, a fixed embedded event list is parsed and applied with no date check.
	/// </summary>
	public void ProcessSpecialEvents()
	{
		Debug.Log("Process special events");

		if (Auth.IsAuthorized())
		{
			SpecialEventRequest request = SpecialEventRequest.CreateRequest(GlobalSetup.gameId);
			Server.SendPostRequest(request, (req) =>
			{
				List<SpecialEvent> events = WWWRequestEncoder.DecodeResponseArray<SpecialEvent>(req, null);
				if (events == null)
				{
					return;
				}

				// Invalidate runs before the new events are applied and Cleanup after, bracketing
				// the AddChallenge calls made by ApplySpecialEvent.
				ProgressLogic.InvalidateChallenges();
				foreach (SpecialEvent se in events)
				{
					if (se.Expired())
					{
						continue;
					}

					ApplySpecialEvent(se);
				}

				ProgressLogic.CleanupChallenges();
			});
		}
		else
		{
			// Embedded event definitions, used only when the player is not authorized.
			string eventsJson =
				"[{\"_t\":\"VideoAdEvent\",\"id\":0,\"gameId\":\"cla\",\"eventType\":\"VIDEO_AD\",\"startFrom\":1444309477000,\"startTo\":1491051885000,\"args\":\"\",\"place\":\"BeforeLose\",\"filter\":\"every\",\"rewardType\":\"BOOSTER\",\"rewardName\":\"AddMoves\",\"rewardAmount\":0,\"cooldownSeconds\":10,\"adType\":\"UnityAds\",\"data\":null,\"limitPerDay\":300,\"limitAtOnce\":1,\"showPeriod\":0},{\"_t\":\"VideoAdEvent\",\"id\":3,\"gameId\":\"cla\",\"eventType\":\"VIDEO_AD\",\"startFrom\":1444309477000,\"startTo\":1491051885000,\"args\":null,\"place\":\"WorldMapAndShop\",\"filter\":\"every\",\"rewardType\":\"RUBIES\",\"rewardName\":null,\"rewardAmount\":5,\"cooldownSeconds\":600,\"adType\":\"UnityAds\",\"data\":null,\"limitPerDay\":15,\"limitAtOnce\":0,\"showPeriod\":0},{\"_t\":\"VideoAdEvent\",\"id\":146,\"gameId\":\"cla\",\"eventType\":\"VIDEO_AD\",\"startFrom\":1444309477000,\"startTo\":1491051885000,\"args\":null,\"place\":\"WinLevelAuto\",\"filter\":\"every\",\"rewardType\":\"RUBIES\",\"rewardName\":null,\"rewardAmount\":0,\"cooldownSeconds\":0,\"adType\":\"AdMobInterstitial\",\"data\":null,\"limitPerDay\":0,\"limitAtOnce\":0,\"showPeriod\":2},{\"_t\":\"VideoAdEvent\",\"id\":147,\"gameId\":\"cla\",\"eventType\":\"VIDEO_AD\",\"startFrom\":1444309477000,\"startTo\":1491051885000,\"args\":null,\"place\":\"LoseLevelAuto\",\"filter\":\"every\",\"rewardType\":\"RUBIES\",\"rewardName\":null,\"rewardAmount\":0,\"cooldownSeconds\":0,\"adType\":\"AdMobInterstitial\",\"data\":null,\"limitPerDay\":0,\"limitAtOnce\":0,\"showPeriod\":2}]";
			JSONArray ar = JSONArray.Parse(eventsJson);
			
			List<SpecialEvent> checkEvents = new List<SpecialEvent>();
			foreach (JSONValue jsonValue in ar)
			{
				Debug.Log("Event:" + jsonValue.ToString());
				// Each array element is turned back into text and deserialized on its own, then
				// cast to SpecialEvent; an element of another type throws InvalidCastException.
				SpecialEvent specialEvent = (SpecialEvent)JsonObject.Deserialize(jsonValue.ToString());
				checkEvents.Add(specialEvent);
				ApplySpecialEvent(specialEvent);//ignore expiration
			}
		}
		
	}

	/// <summary>
	/// Builds the store page address for iOS or Android from config. On any other platform url
	/// stays null and the coroutine returns at once.
	/// </summary>
	private void CheckVersion()
	{
		string url = null;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			url = "https://itunes.apple.com/app/id" + The.config.iOSAppID;
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			url = "https://play.google.com/store/apps/details?id=" + The.config.bundleID;
		}

		StartCoroutine(CheckVersionCoroutine(url));
	}

	/// <summary>
	/// Downloads the store page and takes the version text between the tag and the next '&lt;'. A
	/// download error, empty page, missing tag or empty version ends the check quietly. Only a
	/// newer store version shows the update popup, whose button opens the same page.
	/// </summary>
	private IEnumerator CheckVersionCoroutine(string url)
	{
		if (string.IsNullOrEmpty(url))
		{
			yield break;
		}

		WWW www = new WWW(url);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogWarning("CheckVersionCoroutine : " + www.error);
			yield break;
		}

		if (string.IsNullOrEmpty(www.text))
		{
			Debug.LogWarning("Nothing found at all");
			yield break;
		}

		const string tag = "softwareVersion\">"; // This should not be changed unless you're sure that Play Store changed its parsing
		if (!www.text.Contains(tag))
		{
			yield break;
		}

		// Example: for page text containing softwareVersion"> 1.4.2 </div>, begin lands just past
		// the tag and end at the next '<'. Substring gives " 1.4.2 ", and removing the spaces
		// leaves 1.4.2.
		int begin = www.text.IndexOf(tag) + tag.Length;
		int end = www.text.IndexOf("<", begin);
		if (end < 0)
		{
			yield break;
		}
		string latestVersion = www.text.Substring(begin, end-begin).Replace(" ", string.Empty);
		if (latestVersion == null || latestVersion == string.Empty)
		{
			Debug.LogWarning("No version extracted");
			yield break;
		}

		string currentVersion = The.config.Version;

		// Numeric versions compare part by part, so "1.10" is newer than "1.9"; others compare as
		// ordinal strings.
		System.Version latest, current;
		// A positive status means the store version is newer. For example, store 1.5 against
		// current 1.4 gives 1 and shows the popup, while store 1.3 only logs a warning.
		int status = System.Version.TryParse(latestVersion, out latest) && System.Version.TryParse(currentVersion, out current)
			? latest.CompareTo(current) : latestVersion.CompareTo(currentVersion);
		if (status == 0)
		{
			Debug.Log("You have latest version: " + latestVersion);
		}
		else if (status > 0)
		{
			Debug.LogWarning("You have " + currentVersion + ", where latest version is " + latestVersion);
			SmallItemPopup.ShowPopup(IconsHelper.Get(Icons.Warning, IconSize.Normal), 
				Localization.Get("UpdateAvailableTitle"),
				Localization.Get("UpdateAvailableBody"),
				Localization.Get("UpdateAvailableButton"), 
				() =>
				{
					Application.OpenURL(url);
				});
		}
		else
		{
			Debug.LogWarning("Your version (" + currentVersion + ") is higher than latest: " + latestVersion);
		}
	}

	/// <summary>
	/// Routes an event by its type to the subsystem that owns it. The casts need the object to be
	/// the matching subclass, or InvalidCastException is thrown; unknown types are only logged.
	/// </summary>
	public void ApplySpecialEvent(SpecialEvent specialEvent)
	{
		switch (specialEvent.eventType)
		{
			case SpecialEventType.FAST_REFILL:
				// Stored for FastRefillActive before lives are rechecked, so the recheck runs with
				// the new event already in place.
				fastRefill = specialEvent;
				Wealth.CheckAndGiveLives();
				break;
			case SpecialEventType.ITEM_BONUS:
				ProgressLogic.AddChallenge ((ChallengeEvent)specialEvent);
				break;
			case SpecialEventType.SALE_POPUP:
				SpecialSaleManager.SetConfig((SaleEvent)specialEvent);
				break;
			case SpecialEventType.VIDEO_AD:
				// Video ad settings are keyed by the event's place.
				UnityAdManager.SetConfig(specialEvent.place , (VideoAdEvent)specialEvent);
				break;
			default:
				Debug.LogWarning("Unknown event type: " + specialEvent.eventType);
				break;
		}
	}

	/// <summary>
	/// Picks a lobby server. With no list URL, a download error or an empty list, the configured
	/// default address is left unchanged.
	/// </summary>
	private IEnumerator FetchLobbyUrlCoroutine()
	{
		if (string.IsNullOrEmpty(The.setup.LobbyServersUrl))
		{
			Debug.LogWarning("Lobby servers URL not present, using default: " + The.setup.LobbyServerAddress);
			yield break;
		}

		// The random number as the first query value makes each request URL differ; the version,
		// package and device ID are sent as parameters.
		string url = string.Format("{0}?{1}&version={2}&package={3}&device={4}", The.setup.LobbyServersUrl, UnityEngine.Random.Range(int.MinValue, int.MaxValue), The.config.Version, The.config.bundleID, GlobalSetup.deviceID);
		Debug.Log("Fetching lobbies from url: " + url);
		
		WWW www = new WWW(url);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogWarning("Failed to fetch list of lobbies, using default: " + The.setup.LobbyServerAddress);
			yield break;
		}

		try
		{
		// A reply that is not an object with an array under "s" throws inside this try, through a
		// cast failure or a null access. The error is only logged and the default address is kept.
		Hashtable jsonDecode = (Hashtable)JSON.JsonDecode(www.text);
		ArrayList lobbies = (ArrayList)jsonDecode["s"];
		
		if (lobbies.Count > 0)
		{
			// The device ID hash modulo the list size gives each device a stable choice while the
			// list is unchanged. For example, a hash of -7 with 3 lobbies gives index 1.
			Hashtable lobby = (Hashtable) lobbies[Mathf.Abs(Encryption.Sha1ToInt(GlobalSetup.deviceID))%lobbies.Count];
			The.config.lobbyServerAddress = (string) lobby["url"];
			Debug.Log("Used lobby:" + The.config.lobbyServerAddress);
		}
		}
		catch(Exception)
		{
			Debug.LogError("Lobby exception error!");
		}

	}

	/// <summary>
	/// Requests custom prices for this game and rebuilds customPrices from the reply, skipping
	/// expired entries. A null decode logs an error and leaves the previous list.
	/// </summary>
	private void ProcessCustomPrices()
	{
		CustomPricesRequest request = CustomPricesRequest.CreateRequest(GlobalSetup.gameId);
		Server.SendPostRequest(request, req =>
		{
			List<CustomPrice> prices = WWWRequestEncoder.DecodeResponseArray(req, item => (CustomPrice)CustomPrice.DeserializeJson(item));
			if (prices != null)
			{
				customPrices.Clear();
				foreach (CustomPrice price in prices)
				{
					if (price.Expired())
					{
						continue;
					}

					customPrices.Add(price);
					Debug.Log("Custom price added: " + price.originProductId + " -> " + price.targetProductId);
				}
			}
			else
			{
				Debug.LogError("Prices are NULL on ProcessCustomPrices");
			}
		});
	}
	
	/// <summary>
	/// Replaces The.paymentService with the service for the given partner. For the four partner
	/// kinds, the previous service is captured before the overwrite and handed to the new one. The
	/// local save and its hash go along too; the hash stays null when no save loads. Cheats sets
	/// the partner first, and unknown kinds log and leave the service unchanged.
	/// </summary>
	public static void SwitchPaymentSystem(PartnerKind partnerKind)
	{
		Debug.Log("Switching payment system to: " + partnerKind);
		
		switch (partnerKind)
		{
			case PartnerKind.Facebook: 
				var paymentService = The.paymentService;
				ProgressAbstract localProgress = Saves.LoadSave(false);
				string localHash = null;
				if (localProgress != null)
				{
					Saves.GetSaveTextAndHash(localProgress, out localHash);
				}

				//Facebook may be called concurrently, so we need to reset paymentService to it's state after first call
				The.paymentService = instance.gameObject.AddComponent<FacebookPlugin>();
				((FacebookPlugin)The.paymentService).SetProgress(localProgress, localHash);
				((FacebookPlugin)The.paymentService).SetPaymentService(paymentService);
				The.paymentService.Init(null);
				break;
			case PartnerKind.GooglePlus:
				var paymentService_google = The.paymentService;
				ProgressAbstract localProgress_google = Saves.LoadSave(false);
				string localHash_google = null;
				if (localProgress_google != null)
				{
					Saves.GetSaveTextAndHash(localProgress_google, out localHash_google);
				}

				The.paymentService = instance.gameObject.AddComponent<GooglePlus>();
				((GooglePlus)The.paymentService).localProgress = localProgress_google;
				((GooglePlus)The.paymentService).localHash = localHash_google;
				((GooglePlus)The.paymentService).SetPaymentService(paymentService_google);
				The.paymentService.Init(null);
				break;
			case PartnerKind.Kakao:
				var paymentServiceKakao = The.paymentService;
				ProgressAbstract localProgress_kakao = Saves.LoadSave(false);
				string localHash_kakao = null;
				if (localProgress_kakao != null)
				{
					Saves.GetSaveTextAndHash(localProgress_kakao, out localHash_kakao);
				}

				The.paymentService = instance.gameObject.AddComponent<KakaoPaymentServiceUnity>();
				((KakaoPaymentServiceUnity) The.paymentService).localProgress = localProgress_kakao;
				((KakaoPaymentServiceUnity) The.paymentService).localHash = localHash_kakao;
				((KakaoPaymentServiceUnity) The.paymentService).SetPaymentService(paymentServiceKakao);
				The.paymentService.Init(null);
				break;
			case PartnerKind.Amazon:
				var paymentServiceAmazon = The.paymentService;
				ProgressAbstract localProgress_amazon = Saves.LoadSave(false);
				string localHash_amazon = null;
				if (localProgress_amazon != null)
				{
					Saves.GetSaveTextAndHash(localProgress_amazon, out localHash_amazon);
				}

				The.paymentService = instance.gameObject.AddComponent<AmazonPaymentService>();
				((AmazonPaymentService) The.paymentService).localProgress = localProgress_amazon;
				((AmazonPaymentService) The.paymentService).localHash = localHash_amazon;
				((AmazonPaymentService) The.paymentService).SetPaymentService(paymentServiceAmazon);
				The.paymentService.Init(null);
				break;
			case PartnerKind.Cheats:
				// Only this branch destroys the previous component; the others keep it on the
				// GameObject and pass it to the new service.
				Destroy(The.paymentService);
				The.partnerSetup.SetPartner(PartnerKind.Cheats);
				The.paymentService = instance.gameObject.AddComponent<CheatsPaymentService>();
				The.paymentService.Init(String.Empty);
				break;
			default:
				Debug.LogError("!!!!!!!!!!PartnerKind: " + partnerKind + " does not exists!");
				break;
		}
	}
	
	/// <summary>
	/// Restarts the ping loop. Stopping by name first keeps a single PingCoroutine running, which
	/// works because both calls use the string form; the singleton must exist.
	/// </summary>
	public static void OnAuthorizationSuccessSaveReady()
	{
		Integration.instance.StopCoroutine("PingCoroutine");
		Integration.instance.StartCoroutine("PingCoroutine");
	}

	// these methods call payment service methods, events fired when items are comming, when service is initialized etc
	// all items, friends, etc, should be stored in AbstractPaymentService or static variables in Integration
	public static void NotifyWhenLivesFull(bool onlyWhenEmpty)
	{
		if(!Payments.PaymentServiceExists())
		{
			return;
		}

		The.paymentService.NotifyWhenLivesFull (onlyWhenEmpty);
	}
	
	public static bool EnabledLeaderboards()
	{
		if(!Payments.PaymentServiceExists())
		{
			return false;
		}

		return The.paymentService.EnabledLeaderboards ();
	}
	
	/// <summary>
	/// Unlike the two methods above, this method and ReportCampaignCompleted call the service
	/// without checking that it exists, so The.paymentService must be set.
	/// </summary>
	public static void ShowLeaderboard (Campaign campaign, int levelIndex)
	{
		Debug.Log("showing eleaderboard for:" + campaign + " " + levelIndex);
		The.paymentService.ShowLeaderboard (campaign, levelIndex);
	}

	public static void ReportCampaignCompleted(Campaign campaign)
	{
		The.paymentService.ReportCampaignCompleted (campaign);
	}
	
	/// <summary>
	/// Polls the server for as long as the singleton lives. It checks once a second until
	/// authorized, then sends a ping. After the request it waits the partner's pingDelay normally,
	/// 120 seconds in light mode, or 20 seconds once when light mode ends, plus the one-second wait
	/// at the top of each loop.
	/// </summary>
	public IEnumerator PingCoroutine()
	{
		Timer lightModetimer = null;

		while(true)
		{
			yield return new WaitForSeconds(1);
			if(!Auth.IsAuthorized())
			{
				continue;
			}

			PingRequest pingRequest = PingRequest.GetPingRequest();
			// The mode-dependent delay below starts only after this request coroutine finishes.
			yield return StartCoroutine(Server.instance.SendPostRequestCoroutine(pingRequest, request =>
			{
				try
				{
					// An empty reply skips all processing without raising.
					if (string.IsNullOrEmpty(request.ResponseText()))
					{
						return;
					}
					
					P p = WWWRequestEncoder.DecodeResponse(request, P.Deserialize);

					if (p != null)
					{
						if (p.bonuses != null && p.bonuses.Count > 0)
						{
							// With LOCAL_BONUSES set, bonuses are not added to the login data, but
							// the popup is still shown.
							if (!The.config.HasFlag(Flag.LOCAL_BONUSES))
							{
								Auth.loginData.bonuses.AddRange(p.bonuses);
							}

							ShowGiftsAndBonusesPopup();
						}
						if (p.sl != 0) // sl - set "signal" level of logging
						{
							The.setup.levelOfStatistic = p.sl;
							// Level 10 turns on full HTTP request logging; this loop never turns
							// it back off.
							if (The.setup.levelOfStatistic == 10)
							{
								HTTP.Request.LogAllRequests = HTTP.Request.VerboseLogging = true;
							}
						}

						if (p.gifts != null && p.gifts.Count > 0)
						{
							// Cleared before the new gifts are added; each gift is then also
							// passed to the payment service.
							GuiBase.shownGiftPopupsList.Clear();
							Friends.AddGifts(p.gifts);
							foreach (GiftResponse gift in p.gifts)
							{
								The.paymentService.ProcessGift(gift);
							}
						}
					}

				}
				catch (ErrorException e1)
				{
					// Only a ServerOverloaded error enters light mode. Each such error creates a
					// new timer, which pushes the exit back.
					if (e1.error == "ServerOverloaded")
					{
						Debug.Log("LightMode active");
						lightMode = true;
						lightModetimer = new Timer(600);
					}
				}
				catch (Exception e2)
				{
					Debug.LogError(e2);
				}
			} ));
			
			// The timer is checked only after a ping, so light mode ends at the first ping after
			// it expires.
			if (lightMode)
			{
				if (lightModetimer!=null && lightModetimer.IsEnded())
				{
					Debug.Log("LightMode inactive");
					lightMode = false;
					yield return new WaitForSeconds(20);
				}
				else
				{
					yield return new WaitForSeconds(120);
				}
			}
			else
			{
				yield return new WaitForSeconds(The.partnerSetup.currentPartnerConfig.pingDelay);
			}
		}
	}
	
	/// <summary>
	/// Hides MonoBehaviour.StartCoroutine, so calls inside this class and from static code all run
	/// on the singleton, which is created first if needed. These coroutines stop when Deactivate
	/// destroys it.
	/// </summary>
	public static new Coroutine StartCoroutine(IEnumerator routine)
	{
		if (instance == null)
		{
			CreateInstance();
		}

		return ((MonoBehaviour)instance).StartCoroutine(routine);
	}

	/// <summary>
	/// Runs every frame while the singleton exists, checking income and removing all local
	/// notifications each time.
	/// </summary>
	public void Update()
	{
		Wealth.CheckCurrentIncome();
		Notifications.RemoveAllLocalNotifications();
	}

	/// <summary>
	/// Reports whether the singleton exists; the static StartCoroutine would create it anyway.
	/// </summary>
	public static bool CanStartCoroutine()
	{
		return instance != null;
	}

	public static void ActivateGiftCard(string value)
	{
		Debug.LogError("Activating giftcard:" + value);
	}

	public static void ShowGiftsAndBonusesPopup()
	{
		if (IntegrationCallbacks.ShowGiftsAndBonusesPopup != null)
		{
			IntegrationCallbacks.ShowGiftsAndBonusesPopup();
		}
		else
		{
			Debug.LogError("GuiCallbacks.ShowGiftsAndBonusesPopup not set");
		}
	}

	/// <summary>
	/// Consume runs only for positive counts, and gold is added only if it succeeds; the progress
	/// is then saved to the server. For example, with RubiesToGoldRatio 100, 3 rubies become 300
	/// gold.
	/// </summary>
	public static bool ConvertRubies(int rubyCount)
	{
		if (rubyCount > 0 && Wealth.Consume(WealthType.RUBIES, rubyCount, TransactionType.ConvertRubies))
		{
			The.progress.AddGold (rubyCount * The.rubySetup.RubiesToGoldRatio);
			Saves.SaveProgressToServer ();
			return true;
		}

		return false;
	}

	/// <summary>
	/// A null exchange rate or a failed consume returns false without adding gold.
	/// </summary>
	public static bool ConvertRubiesToGold(GoldPack goldKey)
	{
		GoldPackConfig goldExchangeRate = The.rubySetup.GetGoldExchangeRate(goldKey);
		if (goldExchangeRate != null && Wealth.Consume(WealthType.RUBIES, goldExchangeRate.Ruby,
			TransactionType.ConvertRubiesWithBonus))
		{
			The.progress.AddGold(goldExchangeRate.Gold);
			Saves.SaveProgressToServer();
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// starKey is both the key for the ruby cost and the number of stars granted; a cost that is
	/// not positive skips the purchase.
	/// </summary>
	public static bool ConvertRubiestoStarsWithBonus(int starKey)
	{
		int starsExchangeRate = The.rubySetup.GetStarsExchangeRate(starKey);
		if (starsExchangeRate > 0 && Wealth.Consume(WealthType.RUBIES, starsExchangeRate, TransactionType.PurchaseStars))
		{
			ProgressLogic.AssignBoughtStars(starKey);
			Saves.SaveProgressToServer ();
			return true;
		}
		
		return false;
	}

	public static bool ConvertRubiesToStars(int rubyCount)
	{
		// Only whole stars are bought: with a ratio of 10, 25 rubies buy 2 stars for 20 rubies.
		rubyCount -= rubyCount % The.rubySetup.StarToRubyRatio;
		// Fewer rubies than one star's price round down to 0, so nothing is consumed and false is
		// returned; for example, 7 rubies at ratio 10.
		if (rubyCount > 0 && Wealth.Consume(WealthType.RUBIES, rubyCount, TransactionType.PurchaseStars))
		{
			ProgressLogic.AssignBoughtStars(rubyCount / The.rubySetup.StarToRubyRatio);
			Saves.SaveProgressToServer ();
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Test helper that creates ten random TEST_ accounts, authenticating each and reporting 1 to
	/// 14 level wins in the first campaign. It then authenticates the master account and syncs the
	/// ten as friends named Dummy_1 to Dummy_10.
	/// </summary>
	public static IEnumerator FakeFriends()
	{
		Debug.Log(string.Format("Generate friend button pressesd."));
		
		string[] FriendIDs = new string[10];
		for (int i = 0; i <= FriendIDs.Length - 1; i++)
		{
			FriendIDs[i] = "TEST_" + Random.Range(1, 9999).ToString();
			AuthRequest ar = new AuthRequest(FriendIDs[i], "dua");
			// Level wins for this account are sent only after its auth request completes.
			yield return StartCoroutine(The.paymentService.RequestAuthCoroutine (ar));
			
			int randomLevelProgress = Random.Range(1, 15);
			Dictionary<SpellKind, int> emptyBoosters = new Dictionary<SpellKind, int>();
			for(int j = 1; j <= randomLevelProgress; j++)
			{
				Server.ReportLevelWin(Campaign.FirstCampaign, j, 0, 0, Random.Range(1000, 10000), 0, 0, 1, emptyBoosters);
			}
		}
		
		AuthRequest ar2 = new AuthRequest("TEST_MASTER", "dua");
		yield return StartCoroutine(The.paymentService.RequestAuthCoroutine (ar2));
		
		List<AbstractRequest> syncFriends = new List<AbstractRequest>();
		for (int i = 0; i <= FriendIDs.Length - 1; i++)
		{
			syncFriends.Add(new SyncFriend(FriendIDs[i], "Dummy_" + (i + 1), string.Empty, string.Empty, null));
		}
		
		// Failure only logs. On success, any decoded friends are passed to Friends.UpdateFriends.
		Server.SendPostRequestArray(SyncFriendsRequest.CreateSyncFriendsRequest(null), syncFriends,
			/* OnSuccess */(request) =>
			{
				Debug.Log("Sync my friends done: " + request.ResponseText());
				GetFriendsResponse responseFriends = WWWRequestEncoder.DecodeResponse(request, GetFriendsResponse.Deserialize);
				if (responseFriends != null && responseFriends.friends != null)
				{
					Friends.UpdateFriends(responseFriends.friends);
				}
			}, 
			/* OnFail */(request) =>
			{
				Debug.Log("SyncFriendsRequest Failed");
			});
	}

	/// <summary>
	/// Authenticates the master test account and starts the friends request only after that auth
	/// coroutine ends.
	/// </summary>
	public static IEnumerator FakeAuth()
	{
		AuthRequest ar2 = new AuthRequest("TEST_MASTER", "dua");
		yield return StartCoroutine(The.paymentService.RequestAuthCoroutine (ar2));
		Friends.StartFriendsRequest();
	}
	
	/// <summary>
	/// Each GUI pass draws a fully transparent 1x1 button at the top-left corner; its click result
	/// is not read.
	/// </summary>
	void OnGUI()
	{
		GUI.color = Color.clear;
		GUI.Button(new Rect(0,0,1f,1f), string.Empty);
	}

}

/// <summary>
/// Replaceable hooks that the integration calls into the game UI. Most defaults only log, so an
/// unassigned hook shows up in the log rather than failing. ShowMergeDialog and UpdateMergeDialog
/// default to null, so invoking them unassigned throws NullReferenceException.
/// </summary>
public static class IntegrationCallbacks
{
	public delegate void ShowPopupAction(PopupKind popupKind);
	
	/// <summary>
	/// The default refreshes the ruby resource listeners.
	/// </summary>
	public static Action OnRubiesChanged = () => GuiBase.UpdateResourceListeners(ResourceType.Ruby, "Default IntegrationCallbacks.OnRubiesChanged");

	public static Action ShowGiftsAndBonusesPopup = GlobalLogic.ShowGiftsAndBonusesPopup;

	public static Action<string, string, Action, Action> ShowMergeDialog = null; // OnMergeRequest, OnMergeReject
	
	public static Action<string> UpdateMergeDialog = null; // new user ID

	public static Action SyncAllLoginButtons = () => Debug.Log("SyncAllLoginButtons");
	
	public static Action<string> OnLoginFailed = s => Debug.LogError("OnLoginFailed " + s);

	public static Action<string> OnConnectionFailed = s => Debug.LogError("OnConnectionFailed " + s);

	public static Action OnLoadFromBackup = () => Debug.LogError("OnLoadFromBackup");

	public static Action OnFriendsReceived = () => GuiBase.UpdateResourceListeners(ResourceType.Friends, "Default IntegrationCallbacks.OnFriendsReceived");
	
	/// <summary>
	/// InitSystemCoroutine calls this right after creating the payment service; the default logs an
	/// error.
	/// </summary>
	public static Action OnPaymentSystemInit = () => Debug.LogError("OnPaymentSystemInit");
	
	/// <summary>
	/// A repeat Init calls this for campaign games whose saves are ready; the default logs an
	/// error.
	/// </summary>
	public static Action OnProgressReady = () => Debug.LogError("OnProgressReady");

	public static Action OnLiveGained = () => {};
	
	public static ShowPopupAction ShowPopup = (PopupKind kind) => Debug.LogError("Failed to show popup: " + kind);
	
	public static Action<SpellKind> UpdateBoosterButton = (SpellKind s) => Debug.Log("UpdateBoosterButton");
}
