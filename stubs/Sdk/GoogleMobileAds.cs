// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): a requested ad loads on the next frame;
// shown, it plays to its end and closes, the rewarded video paying its reward.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		internal readonly string[] keywords;

		private AdRequest(List<string> keywords)
		{
			this.keywords = keywords.ToArray();
		}

		public class Builder
		{
			private readonly List<string> keywords = new List<string>();

			public Builder AddKeyword(string keyword)
			{
				keywords.Add(keyword);
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest(keywords);
			}
		}
	}

	public class Reward : EventArgs
	{
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class InterstitialAd
	{
		private readonly string adUnitId;
		private bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			Debug.Log("AdMob interstitial " + adUnitId + " loading, keywords: " + string.Join(",", request.keywords));
			SdkCallbacks.Post(() =>
			{
				loaded = true;
				if (OnAdLoaded != null)
				{
					OnAdLoaded(this, EventArgs.Empty);
				}
			});
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		/// <summary>
		/// A loaded ad plays and closes on the next frame and is used up; with none loaded nothing shows.
		/// </summary>
		public void Show()
		{
			if (loaded)
			{
				loaded = false;
				SdkCallbacks.Post(() =>
				{
					if (OnAdClosed != null)
					{
						OnAdClosed(this, EventArgs.Empty);
					}
				});
			}
		}
	}

	public class RewardBasedVideoAd
	{
		/// <summary>
		/// Set by a test: while it is on, loads fail (no fill).
		/// </summary>
		public static bool failToLoad;

		/// <summary>
		/// Set by a test: while it is on, the viewer closes a video before its end, so no reward is paid.
		/// </summary>
		public static bool closeEarly;

		private static RewardBasedVideoAd instance;
		private bool loaded;

		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;

		public static RewardBasedVideoAd Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new RewardBasedVideoAd();
				}
				return instance;
			}
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			Debug.Log("AdMob rewarded video " + adUnitId + " loading");
			bool fail = failToLoad;
			SdkCallbacks.Post(() =>
			{
				loaded = !fail;
				if (fail && OnAdFailedToLoad != null)
				{
					OnAdFailedToLoad(this, new AdFailedToLoadEventArgs());
				}
			});
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		/// <summary>
		/// On the next frame the video plays to its end and pays its reward, or is closed early, and then
		/// closes; with none loaded nothing shows.
		/// </summary>
		public void Show()
		{
			if (!loaded)
			{
				return;
			}
			loaded = false;
			bool early = closeEarly;
			SdkCallbacks.Post(() =>
			{
				if (!early && OnAdRewarded != null)
				{
					OnAdRewarded(this, new Reward());
				}
				if (OnAdClosed != null)
				{
					OnAdClosed(this, EventArgs.Empty);
				}
			});
		}
	}
}
