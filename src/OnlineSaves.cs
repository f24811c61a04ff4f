using System.Collections;
using UnityEngine;

/// <summary>
/// Sets up the campaign save once auth has ended: the save is loaded (or made) and the game is
/// told it is ready, which starts the ping loop; the save goes to the server as soon as the
/// player is logged in.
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
		Saves.LoadSaveOrCreateNew();
		IntegrationCallbacks.OnProgressReady();
		Integration.OnAuthorizationSuccessSaveReady();
		instance.StartCoroutine(UploadWhenAuthorized());
	}

	private static IEnumerator UploadWhenAuthorized()
	{
		while (!Auth.IsAuthorized())
		{
			yield return null;
		}

		Saves.SaveProgressToServer();
	}
}
