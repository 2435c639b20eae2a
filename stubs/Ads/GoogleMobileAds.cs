// Stand-in for the Google Mobile Ads SDK: an interstitial (InterstitialAd) and its request (AdRequest.Builder).
// A requested ad is served and reports loaded; shown, it reports opened and, once the player closes it, closed.
// The events come at once, inside LoadAd and Show (on the phone they come from the SDK's thread). With the
// environment variable ADMOB_NO_FILL=1 a request reports that it failed to load instead.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;

		readonly string adUnit;
		bool loaded;

		public InterstitialAd(string adUnitId)
		{
			adUnit = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			if (Environment.GetEnvironmentVariable("ADMOB_NO_FILL") == "1")
			{
				if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
				return;
			}
			loaded = true;
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Console.WriteLine("AdMob interstitial shown: " + adUnit);
			if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			loaded = false;
		}
	}
}
