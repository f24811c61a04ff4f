using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the partner services: each keeps the service it replaced. Init signs in with the
/// partner's SDK; a partner account logs in to the game's server. Without one the remembered
/// partner login is forgotten and the kept service logs in instead.
/// </summary>
public abstract class PartnerPaymentService : PaymentServiceAbstract
{
	public ProgressAbstract localProgress;
	public string localHash;
	protected string partnerUid;
	private PaymentServiceAbstract paymentService;

	protected abstract PartnerKind Partner { get; }

	/// <summary>
	/// Calls back with the partner account's id, or null when there is none.
	/// </summary>
	protected abstract void SignIn(Action<string> onSignedIn);

	public void SetPaymentService(PaymentServiceAbstract former)
	{
		paymentService = former;
	}

	public override void Init(string accountId)
	{
		SignIn(uid =>
		{
			partnerUid = uid;
			if (uid != null)
			{
				StartCoroutine(PartnerSession(uid));
				return;
			}

			Debug.Log(Partner + ": no partner account");
			IntegrationCallbacks.OnLoginFailed(Partner.ToString());
			Auth.ForgetPartnerLogin();
			paymentService.Init(accountId);
		});
	}

	/// <summary>
	/// The save made before the partner login goes to the partner account.
	/// </summary>
	private IEnumerator PartnerSession(string uid)
	{
		yield return StartCoroutine(StartSession(new AuthRequest(uid, Partner.ToString()), Partner));
		if (Auth.IsAuthorized() && localProgress != null)
		{
			Debug.Log(Partner + " login: local save " + localHash + " sent to the account");
			Saves.SaveProgressToServer();
		}
	}

	public override string GetClientIdToDisplay()
	{
		return partnerUid ?? base.GetClientIdToDisplay();
	}
}
