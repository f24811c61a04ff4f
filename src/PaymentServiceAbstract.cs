using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the payment services that The.paymentService is: each logs in to the game's server
/// its own way (Init) and answers the game's leaderboard, notification and gift calls.
/// </summary>
public abstract class PaymentServiceAbstract : MonoBehaviour
{
	/// <summary>
	/// Starts the login.
	/// </summary>
	public abstract void Init(string accountId);

	public float GetAuthTimeout()
	{
		return 10f;
	}

	/// <summary>
	/// Logs in with the request; the server's answer becomes the current login.
	/// </summary>
	public IEnumerator RequestAuthCoroutine(AuthRequest request)
	{
		return Login(request, PartnerKind.None);
	}

	/// <summary>
	/// Ends either way; a login without an answer or with a server error is reported.
	/// </summary>
	protected IEnumerator Login(AuthRequest request, PartnerKind partner)
	{
		LoginData data = null;
		string failure = "no answer from the server";
		yield return StartCoroutine(Server.instance.SendPostRequestCoroutine(request, answer =>
		{
			try
			{
				data = WWWRequestEncoder.DecodeResponse(answer, LoginData.Deserialize);
			}
			catch (ErrorException e)
			{
				failure = e.error;
			}
		}));

		if (data == null || data.token == null)
		{
			IntegrationCallbacks.OnLoginFailed(failure);
			yield break;
		}

		Auth.SetLogin(data, partner);
	}

	/// <summary>
	/// The game's login: auth is not ready until it ends, and once logged in the server's special
	/// events are applied as soon as the save they change is ready.
	/// </summary>
	protected IEnumerator StartSession(AuthRequest request, PartnerKind partner)
	{
		Auth.isReady = false;
		yield return StartCoroutine(Login(request, partner));
		Auth.SetReady();
		if (!Auth.IsAuthorized())
		{
			yield break;
		}

		while (!Saves.isReady)
		{
			yield return null;
		}

		Integration.instance.ProcessSpecialEvents();
	}

	/// <summary>
	/// Schedules a notification for when the lives are full again (with onlyWhenEmpty, only when
	/// none are left).
	/// </summary>
	public void NotifyWhenLivesFull(bool onlyWhenEmpty)
	{
		int seconds = Wealth.SecondsUntilLivesFull();
		if (seconds > 0 && (!onlyWhenEmpty || Wealth.Get(WealthType.LIVES) == 0))
		{
			Notifications.Schedule(seconds, Localization.Get("LivesFullNotification"));
		}
	}

	public virtual bool EnabledLeaderboards()
	{
		return false;
	}

	public virtual void ShowLeaderboard(Campaign campaign, int levelIndex)
	{
		Debug.LogWarning("No leaderboards with " + GetType().Name);
	}

	public void ReportCampaignCompleted(Campaign campaign)
	{
		StatisticCollector.SendEventHit("Campaign", campaign.ToString(), "Completed", -1);
	}

	/// <summary>
	/// A friend who accepted an unlock request gives a key for locked levels.
	/// </summary>
	public void ProcessGift(GiftResponse gift)
	{
		if (gift.type == GiftType.UNLOCK_ACCEPTED)
		{
			Friends.AddFriendKey(gift);
		}
	}

	public virtual string GetClientIdToDisplay()
	{
		return Auth.GetClientUid();
	}
}
