using UnityEngine;

// The game's ads: rewarded videos through RevMob (RevMobAds on the RevMob object) grant their tag's reward once
// completed; promotions are AdMob interstitials, shown once loaded.
public static class AdsManager
{
	private static string rewardTag;

	public static void ShowIncentiviced(string tag)
	{
		rewardTag = tag;
		GameObject.Find("RevMob").GetComponent<RevMobAds>().showRewardedVideo();
	}

	public static void ShowPromotion(string tag, bool showWhenLoaded)
	{
		AlleTro.AdMobAds ad = AlleTro.AdMobAds.Create(tag);
		ad.OnAdLoaded += (sender, e) => { if (showWhenLoaded) ad.showAdmobAd(); };
		ad.OnAdFailedToLoad += (sender, e) => { Debug.Log("Promotion " + tag + " failed: " + e.Message); ad.destroyAdMobAd(); };
		ad.OnAdClosed += (sender, e) => ad.destroyAdMobAd();
		ad.requestAdmobAd();
	}

	//
	// REWARDED VIDEO (from RevMobAds)
	//

	public static void RewardedVideoStarted()
	{
		if (rewardTag == "save-me")
		{
			EventManager.OnPauseSaveMeTimer();
		}
	}

	public static void RewardedVideoCompleted()
	{
		switch (rewardTag)
		{
			case "double-coins":
				EventManager.OnDoubleScoreCoins();
				break;
			case "save-me":
				EventManager.OnSaveMe();
				UIManager.Instance.OpenPanelGameplay();
				break;
		}
		rewardTag = null;
	}

	// A video that failed or was closed before its end grants nothing.
	public static void RewardedVideoClosed()
	{
		rewardTag = null;
	}
}
