/*
 * Checks purchases, refunds and restores, leaderboard sign-in, achievement and score reporting,
 * and the options panel's buttons. Native store results are raised by reading a private static
 * delegate of AlleTro.Bridge through reflection and invoking it, so each test chooses the phone's
 * answer. Purchases asked for through the UI come back as failures, and the unlocks then follow
 * only from the Native calls. Achievement and score reports are checked by counting lines in the
 * captured output, and links by their "URL opened" lines.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityHost;
using Xunit;

// The store, sign-in, the leaderboard and achievements, and the options' links.
public class StoreTests : GameTest
{
	/// <summary>
	/// MoneyPlayerId is the product that unlocks character 2, as the UnlockPlayer events below
	/// show.
	/// </summary>
	const string UnlockAllId = "com.game.racing.unlockall", NoAdsId = "com.game.racing.noads", MoneyPlayerId = "com.game.racing.player3";

	/// <summary>
	/// Static fields outlive a single test, so the private sign-in flag is reset by reflection. The
	/// internet is set reachable so each test starts online.
	/// </summary>
	public StoreTests()
	{
		typeof(AppEventHandler).GetField("playerGameCenterAuthenticated", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	// Raises a result of the native bridge as the phone's side does: here a store where the account has paid.
	static void Native(string name, params object[] args)
	{
		// Reads the static delegate field by name. When no handler is subscribed the field is null
		// and nothing is raised. DynamicInvoke spreads args over the delegate's parameters.
		Delegate d = (Delegate)typeof(AlleTro.Bridge).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		if (d != null) d.DynamicInvoke(args);
	}

	/// <summary>
	/// Here an object counts as shown when it can be found by name in the scene.
	/// </summary>
	static bool Shown(string name) { return Find(name) != null; }

	/// <summary>
	/// Focusing a character through the event and looking for PlayLabel tells whether that
	/// character can be played. The focus stays on that character after the call.
	/// </summary>
	static bool Plays(int player)
	{
		EventManager.OnFocusPlayer(player);
		return Find("PlayLabel") != null;
	}

	[Fact]
	public void UnpaidPurchasesCloseThePurchaseScreenAndUnlockNothing()
	{
		List<string> answered = new List<string>();
		// Each failure records the product id, whether the wait clock was up and whether
		// Database.Buying was still set, at the moment the failure is raised.
		AlleTro.Bridge.OnPurchaseFailed += (id, error) => answered.Add(id + " " + Shown("PurchaseWaitClock") + " " + Database.Buying);
		// An XP level of 4 is past character 1's level lock, so two right clicks reach character
		// 2, whose Play button asks for a purchase.
		SavedPrefs("int Player_0=1", "int XPLevel=4");
		StartGame();
		Click("BttUnlockAll");
		Click("BttNoAds");
		Click("BttSelectRight");
		Click("BttSelectRight");
		Click("BttPlay");

		// The first two failures arrive with the purchase screen still up. The money character's
		// failure arrives with Buying set but no wait clock.
		Assert.Equal(new[] { UnlockAllId + " True True", NoAdsId + " True True", MoneyPlayerId + " False True" }, answered);
		Assert.Equal(1, Count("purchase asked: " + MoneyPlayerId));
		// Once every failure is in, nothing of the purchase screen is left, the rate button is
		// active again, and nothing was unlocked.
		Assert.False(Shown("PurchaseBackground") || Shown("PurchaseWaitClock") || Database.Buying);
		Assert.True(UIManager.Instance.bttRateUs.activeSelf);
		Assert.False(Database.LoadUnlockAll() || Database.LoadNoAds() || Database.LoadUnlockPlayer(2));
		Assert.True(Shown("BttUnlockAll") && Shown("BttNoAds") && Shown("IconLock"));
		Assert.True(Shown("BuyCoinLabel"));
	}

	[Fact]
	public void PaidUnlockAllLetsEveryCharacterPlayAndItsRefundLocksThemAgain()
	{
		StartGame();
		// A paid unlock-all saves its flag, hides the lock, its own button and the wait clock, and
		// lets all three characters play.
		Native("OnPurchaseSucceeded", UnlockAllId);
		Assert.True(Database.LoadUnlockAll());
		Assert.False(Shown("IconLock") || Shown("BttUnlockAll") || Shown("PurchaseWaitClock"));
		Assert.True(Plays(0) && Plays(1) && Plays(2));

		// The refund clears the flag and locks characters 1 and 2 again.
		Native("OnPurchaseRefunded", UnlockAllId);
		Assert.False(Database.LoadUnlockAll());
		Assert.True(Shown("IconLock") && Shown("BttUnlockAll"));
		Assert.False(Plays(1) || Plays(2));
	}

	[Fact]
	public void EachProductUnlocksOnlyItsOwnAndARestoreReplaysThem()
	{
		List<int> players = new List<int>();
		int noAds = 0;
		EventManager.UnlockPlayer += (s, e) => players.Add(e.Player);
		EventManager.NoAds += (s, e) => noAds++;
		StartGame();
		// The money character's product raises UnlockPlayer once, for character 2 only.
		Native("OnPurchaseSucceeded", MoneyPlayerId);
		Assert.Equal(new[] { 2 }, players);
		Assert.True(Database.LoadUnlockPlayer(2));
		Assert.False(Database.LoadUnlockPlayer(1) || Database.LoadUnlockAll() || Database.LoadNoAds());

		// No-ads hides its own button but leaves unlock-all's on screen.
		Native("OnPurchaseSucceeded", NoAdsId);
		Assert.Equal(1, noAds);
		Assert.True(Database.LoadNoAds());
		Assert.False(Shown("BttNoAds"));
		Assert.True(Shown("BttUnlockAll"));

		Native("OnPurchaseRefunded", NoAdsId);
		Native("OnPurchaseRefunded", MoneyPlayerId);
		Assert.False(Database.LoadNoAds() || Database.LoadUnlockPlayer(2));
		Assert.True(Shown("BttNoAds"));

		// The id array is cast to object so DynamicInvoke passes it as the single argument instead
		// of spreading it. The restore unlocks character 2 again, which raises UnlockPlayer a
		// second time.
		Native("OnPurchasesRestored", (object)new[] { NoAdsId, MoneyPlayerId });
		Assert.True(Database.LoadNoAds() && Database.LoadUnlockPlayer(2));
		Assert.Equal(new[] { 2, 2 }, players);
	}

	[Fact]
	public void WithoutAdsARaceEndsStraightOnTheScore()
	{
		SavedPrefs("int Player_0=1", "int TutorialDone=1", "string FirstInstalation=False");
		StartGame();
		// With no-ads bought, a race that runs out of time reaches DeadEnd and the score panel
		// within 3.1 seconds, and the save-me panel never shows.
		Native("OnPurchaseSucceeded", NoAdsId);
		Click("BttPlay");
		Engine.Run(2.1f);
		while (GameplayData.GameplayState == Gameplay.State.Racing) Engine.Frame(1f / 60f);
		Engine.Run(3.1f);
		Assert.Equal(Gameplay.State.DeadEnd, GameplayData.GameplayState);
		Assert.True(UIManager.Instance.IsPanelScore());
		Assert.False(UIManager.Instance.IsPanelSaveMe());
	}

	[Fact]
	public void TheLeaderboardAsksToSignInFirstAndShowsOnceSignedIn()
	{
		StartGame();
		Click("BttOptions");
		// While signed out, the leaderboard button opens a dialog. A no keeps the player signed
		// out, so the second press asks again.
		Click("BttLeaderboard");
		AlleTro.Dialog.Answer(false);
		Click("BttLeaderboard");
		Assert.Equal(2, Count("dialog: Leaderboard:"));
		Assert.False(AppEventHandler.IsPlayerGameCenterAuthenticated());

		// A yes to the open dialog signs the player in but shows no leaderboard. The next press
		// shows it without a third dialog.
		AlleTro.Dialog.Answer(true);
		Assert.True(AppEventHandler.IsPlayerGameCenterAuthenticated());
		Assert.Equal(0, Count("leaderboard shown"));
		Click("BttLeaderboard");
		Assert.Equal(1, Count("leaderboard shown: leaderboard_distance"));
		Assert.Equal(2, Count("dialog: Leaderboard:"));
	}

	// A race where the meters jump to the given total, then ends.
	void Race(int meters)
	{
		Click("BttPlay");
		Engine.Run(2.1f);
		// The half second lets the game take in the new total before the race is ended by hand.
		GameplayData.TotalMeters = meters;
		Engine.Run(0.5f);
		EventManager.OnDeadEnd();
	}

	[Fact]
	public void SignedInRacesReportANewHighScoreAndEachAchievementOnceInOrder()
	{
		// The saved high score of 7000 means the 5000 meter race reports no score and the 9000
		// meter race does.
		SavedPrefs("int Player_0=1", "int TutorialDone=1", "int HighScoreUser=7000");
		StartGame();
		AlleTro.Bridge.initGameCenterManager();
		Race(5000);
		Assert.Equal(0, Count("score reported"));
		// 5000 meters reaches two achievements, saved as a count of 2, and reports the 1000 m one
		// before the 5000 m one. The second race repeats neither, and 9000 meters never reaches
		// the 10000 m one.
		Assert.Equal(1, Count("achievement unlocked: achievement_1000m"));
		Assert.True(Output.IndexOf("achievement_1000m") < Output.IndexOf("achievement_5000m"));
		Assert.Equal(2, Database.LoadPlayerAchievements());

		Click("BttEndRace");
		Race(9000);
		Assert.Equal(1, Count("achievement unlocked: achievement_5000m"));
		Assert.Equal(0, Count("achievement_10000m"));
		Assert.Equal(1, Count("score reported: " + Database.LoadHighscore() + ", leaderboard_distance"));
	}

	[Fact]
	public void SignedOutRacesReachAchievementsAndHighScoresWithoutReportingThem()
	{
		SavedPrefs("int Player_0=1", "int TutorialDone=1");
		StartGame();
		// While signed out, 1500 meters still raises the high score and sets the achievement count
		// to 1, but reports nothing.
		Race(1500);
		Assert.True(Database.LoadHighscore() >= 1500);
		Assert.Equal(1, Database.LoadPlayerAchievements());
		Assert.Equal(0, Count("score reported") + Count("achievement unlocked"));
	}

	[Fact]
	public void OptionsLinksOpenTheirPagesAndTheSocialRewardFollowsTheReachability()
	{
		StartGame();
		Click("BttXP");
		Assert.True(UIManager.Instance.IsPanelXP());
		Click("BttCloseXP");
		Assert.False(UIManager.Instance.IsPanelXP());
		Click("BttOptions");
		Assert.True(UIManager.Instance.IsPanelOptions());
		// The version label shows the application version after a "v", and the rate button opens
		// the store page once.
		Assert.Equal("v1.0", Text("Version"));
		Click("BttRateUs");
		Assert.Equal(1, Count("URL opened: https://play.google.com/store/apps/details?id=com.game.racing"));

		// The reward flag follows the reachability at each press: set when reachable by local
		// network or carrier, cleared when not. Each social button opens its page once whatever
		// the reachability.
		Click("BttFacebook");
		Assert.True(UIManager.Instance.SocialNetworkReward);
		Application.internetReachability = NetworkReachability.NotReachable;
		Click("BttTwitter");
		Assert.False(UIManager.Instance.SocialNetworkReward);
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Click("BttGoogle");
		Assert.True(UIManager.Instance.SocialNetworkReward);
		foreach (string url in new[] { "https://www.facebook.com", "https://twitter.com/", "https://plus.google.com/" })
			Assert.Equal(1, Count("URL opened: " + url));

		Click("BttCloseOptions");
		Assert.False(UIManager.Instance.IsPanelOptions());
	}
}
