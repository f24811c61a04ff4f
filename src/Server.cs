using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// The game's server client: posts a request as JSON (its "_t" type name, its public fields and
/// the current login's session) to the lobby server address. The callback runs only when an answer
/// came; a failed connection is logged.
/// </summary>
public class Server : MonoBehaviour
{
	public static Server instance;

	public static void SetInstance(Server server)
	{
		instance = server;
	}

	public static void SendPostRequest(AbstractRequest request, Action<WWWRequest> onDone)
	{
		Post(Body(request), onDone, null);
	}

	/// <summary>
	/// Sends the request with the items under "items".
	/// </summary>
	public static void SendPostRequestArray(AbstractRequest request, List<AbstractRequest> items, Action<WWWRequest> onSuccess, Action<WWWRequest> onFail)
	{
		JsonData body = Body(request);
		body["items"] = JsonMapper.ToObject(JsonMapper.ToJson(items));
		Post(body, onSuccess, onFail);
	}

	public static void ReportLevelWin(Campaign campaign, int level, int version, int patchVersion, int scores, int stars, int completedInMoves, int completedInTime, Dictionary<SpellKind, int> boosters)
	{
		SendPostRequest(new LevelWinRequest { campaign = campaign, level = level, version = version, patchVersion = patchVersion, scores = scores, stars = stars, completedInMoves = completedInMoves, completedInTime = completedInTime, boosters = boosters }, null);
	}

	public IEnumerator SendPostRequestCoroutine(AbstractRequest request, Action<WWWRequest> onDone)
	{
		return PostCoroutine(Body(request), onDone, null);
	}

	/// <summary>
	/// The request's JSON with the session of the login current when it is sent.
	/// </summary>
	private static JsonData Body(AbstractRequest request)
	{
		JsonData body = JsonMapper.ToObject(JsonMapper.ToJson(request));
		body["_t"] = request.GetType().Name;
		if (Auth.currentAuth != null)
		{
			body["session"] = Auth.currentAuth.session;
		}

		return body;
	}

	private static void Post(JsonData body, Action<WWWRequest> onDone, Action<WWWRequest> onFail)
	{
		if (instance == null)
		{
			Debug.LogWarning("Server not set up, request not sent: " + body["_t"]);
			return;
		}

		instance.StartCoroutine(instance.PostCoroutine(body, onDone, onFail));
	}

	private IEnumerator PostCoroutine(JsonData body, Action<WWWRequest> onDone, Action<WWWRequest> onFail)
	{
		string url = The.config.lobbyServerAddress;
		string json = body.ToJson();
		if (HTTP.Request.LogAllRequests)
		{
			Debug.Log("POST " + url + " " + json);
		}

		WWW www = new WWW(url, Encoding.UTF8.GetBytes(json));
		yield return www;

		WWWRequest request = new WWWRequest(www);
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogWarning("Request " + body["_t"] + " failed: " + www.error);
			if (onFail != null)
			{
				onFail(request);
			}

			yield break;
		}

		if (HTTP.Request.VerboseLogging)
		{
			Debug.Log("Answer to " + body["_t"] + ": " + www.text);
		}

		if (onDone != null)
		{
			onDone(request);
		}
	}
}
