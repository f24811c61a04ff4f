// Part of the ad SDK stand-ins (GoogleMobileAds, AudienceNetwork): like the SDKs' own main-thread
// dispatchers, it delivers their callbacks on the next frame of the player loop.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class SdkCallbacks : MonoBehaviour
{
	private static SdkCallbacks instance;
	private readonly List<Action> pending = new List<Action>();

	public static void Post(Action action)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("SdkCallbacks");
			go.hideFlags = HideFlags.HideInHierarchy;
			DontDestroyOnLoad(go);
			instance = go.AddComponent<SdkCallbacks>();
		}
		instance.pending.Add(action);
	}

	private void Update()
	{
		Action[] due = pending.ToArray();
		pending.Clear();
		foreach (Action action in due)
		{
			action();
		}
	}
}
