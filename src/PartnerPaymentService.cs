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
	/// The save made before the partner login meets the partner account's. It goes to an account
	/// that holds no save or the same one; a different one is offered in the merge dialog, or
	/// without a dialog the better of the two is kept.
	/// </summary>
	private IEnumerator PartnerSession(string uid)
	{
		yield return StartCoroutine(StartSession(new AuthRequest(uid, Partner.ToString()), Partner));
		if (Auth.IsAuthorized() && localProgress != null)
		{
			Server.SendPostRequest(new GetSaveRequest(), request => Merge(WWWRequestEncoder.DecodeResponse(request, GetSaveResponse.Deserialize)));
		}
	}

	private void Merge(GetSaveResponse account)
	{
		ProgressAbstract accountProgress = account == null || account.hash == localHash ? null : Saves.ReadSave(account.save);
		if (accountProgress == null)
		{
			SendLocalSave();
		}
		else if (IntegrationCallbacks.ShowMergeDialog != null)
		{
			IntegrationCallbacks.ShowMergeDialog(localProgress.GetPackedNiceDescription(), accountProgress.GetPackedNiceDescription(), () => TakeAccountSave(accountProgress), SendLocalSave);
			if (IntegrationCallbacks.UpdateMergeDialog != null)
			{
				IntegrationCallbacks.UpdateMergeDialog(partnerUid);
			}
		}
		else if (accountProgress.IsBetterThan(localProgress))
		{
			TakeAccountSave(accountProgress);
		}
		else
		{
			SendLocalSave();
		}
	}

	private void SendLocalSave()
	{
		Debug.Log(Partner + " login: local save " + localHash + " sent to the account");
		Saves.SaveProgressToServer();
	}

	private void TakeAccountSave(ProgressAbstract accountProgress)
	{
		Debug.Log(Partner + " login: the account's save is taken");
		The.progress = accountProgress;
		Saves.SaveProgress();
	}

	public override string GetClientIdToDisplay()
	{
		return partnerUid ?? base.GetClientIdToDisplay();
	}
}
