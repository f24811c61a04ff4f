using System.Collections;
using UnityEngine;

/// <summary>
/// Sets up the campaign save once auth has ended: the save is loaded (or made) and the game is
/// told it is ready, which starts the ping loop. As soon as the player is logged in, a stored save
/// goes to the server, unless a partner login deals with it; a new default one never overwrites the
/// server's copy, which comes back as the player's save when the account holds one.
/// </summary>
public class OnlineSaves : MonoBehaviour
{
	private static OnlineSaves instance;

	public static void SetInstance(OnlineSaves onlineSaves)
	{
		instance = onlineSaves;
	}

	public static void Init()
	{
		bool stored = Saves.LoadSaveOrCreateNew();
		IntegrationCallbacks.OnProgressReady();
		Integration.OnAuthorizationSuccessSaveReady();
		instance.StartCoroutine(UploadWhenAuthorized(stored));
	}

	private static IEnumerator UploadWhenAuthorized(bool stored)
	{
		while (!Auth.IsAuthorized())
		{
			yield return null;
		}

		// A remembered partner login still held here has met the account's save in the partner
		// session.
		if (stored)
		{
			if (!Auth.HasLogedInWithPartner())
			{
				Saves.SaveProgressToServer();
			}

			yield break;
		}

		Server.SendPostRequest(new GetSaveRequest(), request =>
		{
			GetSaveResponse saved = WWWRequestEncoder.DecodeResponse(request, GetSaveResponse.Deserialize);
			ProgressAbstract backup = Saves.ReadSave(saved == null ? null : saved.save);
			if (backup == null)
			{
				Saves.SaveProgressToServer();
				return;
			}

			Debug.Log("Save loaded from the server");
			The.progress = backup;
			Saves.SaveProgress();
			IntegrationCallbacks.OnLoadFromBackup();
		});
	}
}
