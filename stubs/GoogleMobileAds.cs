// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): an interstitial loads on the next frame while
// the network is reachable; Show prints `[ad] interstitial shown`, and on the next frame the person
// closes it: `[ad] interstitial closed`.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public List<string> TestDevices = new List<string>();

		private AdRequest() { }

		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class BannerView
	{
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		private readonly string adUnitId;
		private bool loaded, showing, destroyed;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			Engine.Later(() =>
			{
				if (destroyed) return;
				if (Application.internetReachability != NetworkReachability.NotReachable)
				{
					loaded = true;
					if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
				}
				else if (OnAdFailedToLoad != null)
				{
					OnAdFailedToLoad(this, new AdFailedToLoadEventArgs());
				}
			});
		}

		public bool IsLoaded() { return loaded && !destroyed; }

		public void Show()
		{
			if (!IsLoaded() || showing) return;
			showing = true;
			Engine.Say("[ad] interstitial shown");
			if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			// Unlike the real SDK, where the ad stays up until the user closes it, this stub
			// closes it by itself on the next frame.
			Engine.Later(() =>
			{
				showing = false;
				loaded = false;
				Engine.Say("[ad] interstitial closed");
				if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
			});
		}

		public void Destroy() { destroyed = true; loaded = false; }
	}
}
