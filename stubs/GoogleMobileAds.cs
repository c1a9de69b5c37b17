// Stand-in for Google Mobile Ads (AdMob): a load fills unless AdRequest.fill is off, shows play
// nothing and are reported as log lines; the rewarded video raises its events in the order the
// network does, pays out unless watched is off, and is no longer loaded after a show.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public static bool fill = true;

		public class Builder {
			public AdRequest Build () => new AdRequest ();
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message;
	}

	public class Reward : EventArgs {}

	public class InterstitialAd {
		bool loaded;

		public InterstitialAd (string adUnitId) {}

		public void LoadAd (AdRequest request) => loaded = AdRequest.fill;
		public bool IsLoaded () => loaded;

		public void Show () {
			loaded = false;
			Debug.Log ("AdMob interstitial shown");
		}

		public void Destroy () => loaded = false;
	}

	public class RewardBasedVideoAd {
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd ();
		public static bool watched = true;
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;

		public void LoadAd (AdRequest request, string adUnitId) {
			Debug.Log ("AdMob rewarded video requested");
			loaded = AdRequest.fill;
			if (loaded) {
				OnAdLoaded?.Invoke (this, EventArgs.Empty);
			} else {
				OnAdFailedToLoad?.Invoke (this, new AdFailedToLoadEventArgs { Message = "no fill" });
			}
		}

		public bool IsLoaded () => loaded;

		public void Show () {
			loaded = false;
			Debug.Log ("AdMob rewarded video shown");
			OnAdOpening?.Invoke (this, EventArgs.Empty);
			OnAdStarted?.Invoke (this, EventArgs.Empty);
			if (watched) {
				OnAdRewarded?.Invoke (this, new Reward ());
			}
			OnAdClosed?.Invoke (this, EventArgs.Empty);
		}
	}
}
