/*
 * Drives the game through the host engine to check the ad flows. Each test sets saved prefs or an
 * environment switch, clicks buttons by name and advances simulated time with Engine.Run and
 * Engine.Frame. It then reads counted log lines, the shown panel, gameplay data and the saved
 * coins. The video tests start from RaceToSaveMe, so their coin numbers build on its 40 saved
 * coins plus 7 picked up. REVMOB_NO_FILL and ADMOB_NO_FILL, set partway through a test, make the
 * ads requested after them fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityHost;
using Xunit;

// Rewarded videos (save me, double coins), the gift's link and the promotion interstitial.
public class AdsTests : GameTest
{
	// A returning player with 40 coins races on an empty road, picks up 7 coins and runs out of time: the save-me
	// panel opens, or the score panel when no ads were bought.
	void RaceToSaveMe(params string[] prefs)
	{
		// The prefs are set before StartGame, so the game loads them as saved data; the caller's
		// prefs come last and can add keys such as NoAdsPurchaseDone.
		SavedPrefs(ReturningRacer.Concat(new[] { "int Coins=40" }).Concat(prefs).ToArray());
		StartGame();
		EventManager.OnInitializeSpawn(new List<SpawnObj>());
		Click("BttPlay");
		Engine.Run(2.1f);
		for (int i = 0; i < 7; i++) EventManager.OnTakeCoin(null);
		while (GameplayData.GameplayState != Gameplay.State.Dead && GameplayData.GameplayState != Gameplay.State.DeadEnd) Engine.Frame(1f / 60f);
		Engine.Run(0.5f);
	}

	[Fact]
	public void ContinuePlaysTheVideoWithTheCountdownPausedAndThenGoesOnWithTheSaveMeTime()
	{
		RaceToSaveMe();
		Click("BttContinueRace");
		Assert.Equal(1, Count("RevMob rewarded video playing"));
		float counter = GameplayData.DeadCounter;
		// This stops 0.3 seconds short of the video's end, where the countdown must still read as
		// it did when the video began, to one decimal place.
		Engine.Run(RevMob.VideoSeconds - 0.3f);
		Assert.True(UIManager.Instance.PauseSaveMeTimer);
		Assert.Equal(counter, GameplayData.DeadCounter, 1);
		Assert.True(UIManager.Instance.IsPanelSaveMe());

		Engine.Run(0.3f);
		Assert.Equal(Gameplay.State.Racing, GameplayData.GameplayState);
		Assert.True(UIManager.Instance.IsPanelGameplay());
		CoreConfig config = CoreConfig.Instance;
		// With zero decimal places, the time left must round to the second checkpoint time plus
		// the save-me bonus.
		Assert.Equal(config.checkpointTimes[1] + config.addTimeSaveMe, GameplayData.CheckpointTime - GameplayData.RaceTime, 0);
		// The save-me video grants only its own reward.
		Assert.Equal(7, GameplayData.Coins);
	}

	[Fact]
	public void WithNoVideoTheCountdownGoesOnAndTheRaceEnds()
	{
		Environment.SetEnvironmentVariable("REVMOB_NO_FILL", "1");
		RaceToSaveMe();
		Click("BttContinueRace");
		Engine.Run(4);
		Assert.Equal(Gameplay.State.DeadEnd, GameplayData.GameplayState);
		Assert.True(UIManager.Instance.IsPanelScore());

		// Neither does a video that fails on the score panel double the coins.
		Click("BttCoinsx2");
		Engine.Run(RevMob.VideoSeconds + 0.5f);
		Assert.Equal(47, Database.LoadCoins());
		Assert.True(Find("BttCoinsx2").activeSelf);
	}

	[Fact]
	public void X2DoublesTheRaceCoinsAfterTheVideoAndHides()
	{
		RaceToSaveMe();
		Click("BttGiveUp");
		// Giving up saves 40 + 7 = 47; the video then doubles the race's 7 to 14, and 47 + 7 = 54
		// is saved.
		Assert.Equal(47, Database.LoadCoins());
		Click("BttCoinsx2");
		Engine.Run(RevMob.VideoSeconds);
		// A double-coins video leaves the save-me countdown alone.
		Assert.False(UIManager.Instance.PauseSaveMeTimer);
		Assert.Equal(Gameplay.State.DeadEnd, GameplayData.GameplayState);
		Assert.Equal("14", Text("ScoreCoins"));
		Assert.Equal(54, Database.LoadCoins());
		Assert.Null(Find("BttCoinsx2"));
	}

	[Fact]
	public void X2IsHiddenWhenNoAdsWasBought()
	{
		RaceToSaveMe("int NoAdsPurchaseDone=1");
		Assert.True(UIManager.Instance.IsPanelScore());
		Assert.Null(Find("BttCoinsx2"));
	}

	[Fact]
	public void GiftOpensTheRevMobLinkAndWithNoFillShowsThePromotion()
	{
		StartGame();
		Click("BttGift");
		Assert.Equal(1, Count("RevMob link opened"));
		Assert.Equal(0, Count("AdMob interstitial shown"));

		Environment.SetEnvironmentVariable("REVMOB_NO_FILL", "1");
		bool failed = false;
		EventManager.RevMobFailed += (s, e) => failed = true;
		// The failure raises RevMobFailed and opens no second link, and the main-menu interstitial
		// is shown in its place.
		Click("BttGift");
		Assert.True(failed);
		Assert.Equal(1, Count("RevMob link opened"));
		Assert.Equal(1, Count("AdMob interstitial shown: main-menu"));
	}

	[Fact]
	public void AdMobEventsRunInTheQueueObjectsUpdateInTheirOrder()
	{
		StartGame(1);
		List<string> events = new List<string>();
		AlleTro.AdMobAds ad = AlleTro.AdMobAds.Create("unit");
		ad.OnAdLoaded += (s, e) => events.Add("loaded");
		ad.OnAdOpening += (s, e) => events.Add("opened");
		ad.OnAdClosed += (s, e) => events.Add("closed");
		ad.OnAdFailedToLoad += (s, e) => events.Add("failed: " + e.Message);
		ad.requestAdmobAd();
		// Ad events are queued rather than raised inside the call; the next frame delivers them.
		Assert.Empty(events);
		Engine.Frame(1f / 60f);
		Assert.Equal(new[] { "loaded" }, events);

		ad.showAdmobAd();
		Environment.SetEnvironmentVariable("ADMOB_NO_FILL", "1");
		ad.requestAdmobAd();
		Assert.Single(events);
		Engine.Frame(1f / 60f);
		Assert.Equal(new[] { "loaded", "opened", "closed", "failed: No fill" }, events);
	}
}
