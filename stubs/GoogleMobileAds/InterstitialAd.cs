// Stand-in for the Google Mobile Ads plug-in's InterstitialAd (plug-in not available here): a full-screen ad that loads at once and is used up when shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// A full-screen ad. There is no network here: LoadAd makes it loaded at once (AdLoaded);
	/// Show logs it, raises AdOpened, AdClosing and AdClosed, and uses it up.
	/// </summary>
	public class InterstitialAd
	{
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			if (AdLoaded != null)
			{
				AdLoaded(this, EventArgs.Empty);
			}
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded)
			{
				Debug.Log("AdMob: interstitial " + adUnitId + " is not loaded");
				return;
			}
			loaded = false;
			Debug.Log("AdMob: showing interstitial " + adUnitId);
			if (AdOpened != null)
			{
				AdOpened(this, EventArgs.Empty);
			}
			if (AdClosing != null)
			{
				AdClosing(this, EventArgs.Empty);
			}
			if (AdClosed != null)
			{
				AdClosed(this, EventArgs.Empty);
			}
		}
	}
}
