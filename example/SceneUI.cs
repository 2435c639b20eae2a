// The NGUI user interface of the scene: "UI Root" with the UIManager and its eight panels, each holding the widgets
// and UI scripts of its screen, with the values the inspector would hold. Tweens played from code start disabled.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityHost;
using Object = UnityEngine.Object;

public static partial class GameScene
{
	static void BuildUI()
	{
		// A widget object at a local position, active unless told otherwise.
		GameObject At(string name, GameObject parent, float x, float y, params Type[] components)
		{
			GameObject go = Obj(name, parent, components);
			go.transform.localPosition = new Vector3(x, y, 0);
			return go;
		}
		UISprite Sprite(string name, GameObject parent, string sprite, float x, float y, params Type[] scripts)
		{
			UISprite s = At(name, parent, x, y, typeof(UISprite)).GetComponent<UISprite>();
			s.spriteName = sprite;
			foreach (Type t in scripts) s.gameObject.AddComponent(t);
			return s;
		}
		UILabel Text(string name, GameObject parent, string text, float x, float y, params Type[] scripts)
		{
			UILabel l = Label(name, parent, text);
			l.transform.localPosition = new Vector3(x, y, 0);
			foreach (Type t in scripts) l.gameObject.AddComponent(t);
			return l;
		}
		UITexture Texture(string name, GameObject parent, Color color)
		{
			UITexture t = Add<UITexture>(name, parent);
			t.color = color;
			return t;
		}
		// A tween that code plays: disabled, with its duration.
		T Tween<T>(GameObject go, float duration) where T : UITweener
		{
			T t = go.AddComponent<T>();
			t.duration = duration;
			t.enabled = false;
			return t;
		}
		TweenPosition Slide(GameObject go, float duration, Vector3 from, Vector3 to)
		{
			TweenPosition t = Tween<TweenPosition>(go, duration);
			t.from = from;
			t.to = to;
			return t;
		}
		TweenScale Pop(GameObject go, float duration, float from = 1.5f)
		{
			TweenScale t = Tween<TweenScale>(go, duration);
			t.from = Vector3.one * from;
			t.to = Vector3.one;
			return t;
		}
		TweenColor Fade(GameObject go, float duration, Color from, Color to)
		{
			TweenColor t = Tween<TweenColor>(go, duration);
			t.from = from;
			t.to = to;
			return t;
		}
		// A tappable button: UIButton and its sprite, the given scripts, and a caption child when text is given.
		GameObject Button(string name, GameObject parent, string sprite, string text, float x, float y, params Type[] scripts)
		{
			GameObject b = At(name, parent, x, y, typeof(UIButton), typeof(UISprite));
			b.GetComponent<UISprite>().spriteName = sprite;
			foreach (Type t in scripts) b.AddComponent(t);
			if (text != null) Text(name + "Label", b, text, 0, 0);
			return b;
		}
		// A fill panel: its anchors span the full bar, the script shrinks the right one.
		GameObject BarPanel(string name, GameObject parent, float x, float y, int left, int right, Type script)
		{
			GameObject p = At(name, parent, x, y, typeof(UIPanel), script);
			UIPanel panel = p.GetComponent<UIPanel>();
			panel.leftAnchor.absolute = left;
			panel.rightAnchor.absolute = right;
			Sprite(name + "Fill", p, "bar_fill", 0, 0);
			return p;
		}

		Color shadow = new Color(0, 0, 0, 0.6f);
		Color gold = new Color32(255, 204, 0, 255);

		// Root and panels
		GameObject root = Obj("UI Root", null, typeof(UIManager));
		UIManager ui = root.GetComponent<UIManager>();
		GameObject Panel(string name, int depth)
		{
			GameObject p = Obj(name, root, typeof(UIPanel));
			p.GetComponent<UIPanel>().depth = depth;
			return p;
		}
		GameObject load = ui.panelLoad = Panel("PanelLoad", 10);
		GameObject select = ui.panelSelect = Panel("PanelSelect", 1);
		GameObject options = ui.panelOptions = Panel("PanelOptions", 5);
		GameObject gameplay = ui.panelGameplay = Panel("PanelGameplay", 2);
		GameObject score = ui.panelScore = Panel("PanelScore", 3);
		GameObject saveMe = ui.panelSaveMe = Panel("PanelSaveMe", 4);
		GameObject xp = ui.panelXP = Panel("PanelXP", 6);
		GameObject levelUp = ui.panelLevelUpXP = Panel("PanelLevelUpXP", 7);

		// Over every panel: the fade to the race
		UISprite fade = Sprite("Fade", root, "white", 0, 0);
		fade.color = Color.black;
		fade.depth = 100;
		fade.width = 1280;
		fade.height = 720;
		ui.fadeSprite = fade;

		// Loading
		Texture("LoadBackground", load, Color.black);
		Text("LoadingTitle", load, "LOADING...", 0, -200);
		Sprite("LoadingBar", load, "bar_loading", 0, -250, typeof(UILoadingBar));
		BarPanel("LoadingBarPanel", load, 0, -250, -300, 300, typeof(UILoadingBarPanel));

		// Selection
		GameObject shadowSelect = Texture("ShadowSelect", select, shadow).gameObject;
		ui.backLock = Texture("BackLock", select, shadow).gameObject;
		Button("BttSelectLeft", select, "arrow_left", null, -520, 0, typeof(UISelectLeft));
		Button("BttSelectRight", select, "arrow_right", null, 520, 0, typeof(UISelectRight));

		UISprite iconLock = Sprite("IconLock", select, "icon_lock", 0, 60);
		Pop(iconLock.gameObject, 0.4f, 2f);
		ui.iconLock = iconLock.gameObject;
		UIButton bttLock = Button("BttBuyLocked", iconLock.gameObject, "button_lock", null, 0, 0, typeof(UIBuyLocked)).GetComponent<UIButton>();
		UISprite lockShinning = Sprite("IconLockShinning", select, "shinning", 0, 60);
		Pop(lockShinning.gameObject, 0.6f, 0.5f);
		lockShinning.gameObject.SetActive(false);
		ui.iconLockShinning = lockShinning.gameObject;

		GameObject bttPlay = Button("BttPlay", select, "button_play", null, 0, -280, typeof(UIPlay));
		UIPlay play = bttPlay.GetComponent<UIPlay>();
		play.bttLock = bttLock;
		play.playLb = Text("PlayLabel", bttPlay, "PLAY", 0, 0, typeof(UILabelOnButton)).gameObject;
		play.buyLbCoin = Text("BuyCoinLabel", bttPlay, "0", 20, 0, typeof(UILabelOnButton)).gameObject;
		play.buyIconCoin = Sprite("BuyCoinIcon", bttPlay, "icon_coin", -60, 0, typeof(UISpriteOnButton)).gameObject;
		play.buyLbLevel = Text("BuyLevelLabel", bttPlay, "UNLOCK\nAT LEVEL", 0, 0, typeof(UILabelOnButton)).gameObject;
		play.buyLbCoin.SetActive(false);
		play.buyIconCoin.SetActive(false);
		play.buyLbLevel.SetActive(false);

		Sprite("TotalCoinsIcon", select, "icon_coin", 430, 320);
		Text("TotalCoins", select, "0", 520, 320, typeof(UITotalCoins));
		Text("HighscoreTitle", select, "HIGH SCORE", -520, 320);
		Text("Highscore", select, "0", -520, 290, typeof(UIHighscore));
		Text("LastScoreTitle", select, "LAST SCORE", -520, 250);
		Text("LastScore", select, "0", -520, 220, typeof(UILastScore));

		ui.bttOptions = Button("BttOptions", select, "button_options", null, 560, -320, typeof(UIOpenOptions));
		GameObject bttXP = Button("BttXP", select, "button_xp", null, -300, 320, typeof(UIOpenXP));
		Text("SelectLevelXP", bttXP, "1", -60, 0, typeof(UILevelXP));
		Sprite("SelectProgressXP", bttXP, "bar_xp", 40, 0, typeof(UIProgressXP));

		// The four parameters of the focused player, with their upgrade bars and buttons
		GameObject upgrades = Sprite("UpgradesBack", select, "back_upgrades", 380, 0, typeof(UIUpgradeAnchor)).gameObject;
		Color gotIt = gold, canGetIt = Color.white, dontEvenDreamAboutIt = new Color(1, 1, 1, 0.25f);
		GameObject Stat(string stat, string title, float y, CoreConfig.UpgradeType type, Type parameter, Type progress, Type testLevel,
			out UISprite[] bars, out GameObject upgradeBtt, out GameObject maxLb)
		{
			GameObject group = At(stat + "Stat", upgrades, 0, y);
			Text(stat + "Title", group, title, -120, 20);
			Sprite(stat + "Parameter", group, "bar_parameter", -60, 0, parameter);
			GameObject p = At(stat + "Progress", group, 0, -20, progress);
			bars = new UISprite[5];
			for (int i = 0; i < 5; i++) bars[i] = Sprite(stat + "Bar" + (i + 1), p, "bar_upgrade", -80 + i * 30, 0);
			upgradeBtt = Button("BttUpgrade" + stat, group, "button_upgrade", null, 120, -10, typeof(UIUpgrade));
			UIUpgrade upgrade = upgradeBtt.GetComponent<UIUpgrade>();
			upgrade.upgradeType = type;
			upgrade.icon = Sprite("Upgrade" + stat + "Icon", upgradeBtt, "icon_coin", -25, 0, typeof(UISpriteOnButton));
			upgrade.text = Text("Upgrade" + stat + "Cost", upgradeBtt, "0", 15, 0, typeof(UIUpgradeCost), typeof(UILabelOnButton));
			upgrade.text.GetComponent<UIUpgradeCost>().upgradeType = type;
			maxLb = Text("Max" + stat, group, "MAX", 120, -10).gameObject;
			Text("Test" + stat + "Level", group, "0", 180, -10, testLevel);
			return p;
		}
		UISprite[] bars; GameObject upBtt, maxLb;
		UIProgressSpeed speed = Stat("Speed", "SPEED", 120, CoreConfig.UpgradeType.Speed, typeof(UISpeedParameter), typeof(UIProgressSpeed),
			typeof(UITestSpeedLevel), out bars, out upBtt, out maxLb).GetComponent<UIProgressSpeed>();
		speed.bars = bars; speed.upgradeBtt = upBtt; speed.maxLb = maxLb;
		speed.gotIt = gotIt; speed.canGetIt = canGetIt; speed.dontEvenDreamAboutIt = dontEvenDreamAboutIt;
		BarPanel("SpeedParameterPanel", speed.transform.parent.gameObject, -60, 0, -50, 50, typeof(UISpeedParameterPanel));
		UIProgressTurbo turbo = Stat("Turbo", "TURBO", 40, CoreConfig.UpgradeType.Turbo, typeof(UITurboParameter), typeof(UIProgressTurbo),
			typeof(UITestTurboLevel), out bars, out upBtt, out maxLb).GetComponent<UIProgressTurbo>();
		turbo.bars = bars; turbo.upgradeBtt = upBtt; turbo.maxLb = maxLb;
		turbo.gotIt = gotIt; turbo.canGetIt = canGetIt; turbo.dontEvenDreamAboutIt = dontEvenDreamAboutIt;
		UIProgressCombo combo = Stat("Combo", "SLIPSTREAM", -40, CoreConfig.UpgradeType.Combo, typeof(UIRebufoParameter), typeof(UIProgressCombo),
			typeof(UITestComboLevel), out bars, out upBtt, out maxLb).GetComponent<UIProgressCombo>();
		combo.bars = bars; combo.upgradeBtt = upBtt; combo.maxLb = maxLb;
		combo.gotIt = gotIt; combo.canGetIt = canGetIt; combo.dontEvenDreamAboutIt = dontEvenDreamAboutIt;
		UIProgressHit hit = Stat("Hit", "STRENGTH", -120, CoreConfig.UpgradeType.Hit, typeof(UIStrengthParameter), typeof(UIProgressHit),
			typeof(UITestHitLevel), out bars, out upBtt, out maxLb).GetComponent<UIProgressHit>();
		hit.bars = bars; hit.upgradeBtt = upBtt; hit.maxLb = maxLb;
		hit.gotIt = gotIt; hit.canGetIt = canGetIt; hit.dontEvenDreamAboutIt = dontEvenDreamAboutIt;

		// Social and store buttons
		ui.bttFacebook = Button("BttFacebook", select, "button_facebook", null, -286, -200, typeof(UIFacebook));
		ui.bttTwitter = Button("BttTwitter", select, "button_twitter", null, -101.9f, -200, typeof(UITwitter));
		ui.bttGoogle = Button("BttGoogle", select, "button_google", null, 85.8f, -200, typeof(UIGoogle));
		ui.bttCrossPromotion = Button("BttCrossPromotion", select, "button_more_games", null, -560, -320);
		ui.bttGift = Button("BttGift", select, "button_gift", null, -440, -320);
		ui.iconGiftGoogle = Sprite("IconGiftGoogle", ui.bttGift, "icon_google", 20, 20).gameObject;
		ui.bttUnlockAll = Button("BttUnlockAll", select, "button_store", "UNLOCK ALL", 300, -320, typeof(UIUnlockAll));
		ui.bttNoAds = Button("BttNoAds", select, "button_store", "NO ADS", 440, -320, typeof(UINoAds));
		ui.purchaseBackground = Texture("PurchaseBackground", select, shadow).gameObject;
		ui.purchaseWaitClock = Sprite("PurchaseWaitClock", select, "wait_clock", 0, 0, typeof(UIWaitTimer)).gameObject;
		ui.purchaseBackground.SetActive(false);
		ui.purchaseWaitClock.SetActive(false);

		// Developer buttons: each hides itself when enabled
		Button("BttTestGetCoins", select, "button_test", "+1000 COINS", -560, 160, typeof(UITestGetCoins));
		Button("BttTestResetPlayers", select, "button_test", "RESET PLAYERS", -560, 120, typeof(UITestResetPlayers));
		Button("BttTestResetUpgrades", select, "button_test", "RESET UPGRADES", -560, 80, typeof(UITestResetUpgrades));

		// Options
		ui.backOptions = Sprite("BackOptions", options, "back_window", 0, 0).gameObject;
		GameObject window = ui.window = Sprite("Window", options, "window", 0, 0).gameObject;
		Text("OptionsTitle", window, "OPTIONS", 0, 150);
		GameObject bttSound = ui.bttSound = Button("BttSound", window, "button_round", null, -268, 0, typeof(UISound));
		UISound sound = bttSound.GetComponent<UISound>();
		sound.iconOn = Sprite("IconSoundOn", bttSound, "icon_sound_on", 0, 0);
		sound.iconOff = Sprite("IconSoundOff", bttSound, "icon_sound_off", 0, 0);
		ui.bttLeaderboard = Button("BttLeaderboard", window, "button_round", null, -84.4f, 0, typeof(UILeaderboard));
		ui.bttRateUs = Button("BttRateUs", window, "button_round", "RATE US", 102.6f, 0, typeof(RateUs));
		ui.bttRateUs.GetComponent<UIButton>().onClick.Add(new EventDelegate(ui.bttRateUs.GetComponent<RateUs>(), "OpenShop"));
		ui.bttRestore = Button("BttRestore", window, "button_round", "RESTORE", 280, 0, typeof(UIRestore));
		Button("BttCloseOptions", window, "button_close", null, 300, 150, typeof(UICloseOptions));
		Text("Version", window, "v", 0, -150, typeof(UIVersion));
		Button("BttTestTutorial", window, "button_test", "TUTORIAL", -200, -100, typeof(UITestTutorial));
		Button("BttTestAds", window, "button_test", "ADS", 0, -100, typeof(UITestAds));
		Button("BttTestScreenshot", window, "button_test", "SCREENSHOT", 200, -100, typeof(UITestScreenshot));

		// Gameplay
		ui.shadows = new[] { shadowSelect, Texture("ShadowGameplay", gameplay, shadow).gameObject };
		ui.background = Texture("TutorialBackground", gameplay, shadow).gameObject;
		ui.background.SetActive(false);

		GameObject scoreGroup = ui.score = At("Score", gameplay, 0, 320);
		Text("GameplayScoreTitle", scoreGroup, "SCORE", 0, 20);
		Text("GameplayScore", scoreGroup, "0", 0, -10, typeof(UIGameplayScore));
		GameObject highScore = ui.highScore = At("HighScore", gameplay, 400, 320);
		Text("GameplayHighscoreTitle", highScore, "SCORE TO BEAT", 0, 20, typeof(UIGameplayHighscoreTitle));
		UIGameplayHighscoreNumber highscoreNumber = Text("GameplayHighscoreNumber", highScore, "0", 0, -10, typeof(UIGameplayHighscoreNumber))
			.GetComponent<UIGameplayHighscoreNumber>();
		highscoreNumber.invictus = gold;
		highscoreNumber.loser = Color.white;
		Pop(Sprite("GameplayHighscoreShinning", highScore, "shinning", 0, 0, typeof(UIHighscoreShinning)).gameObject, 0.5f, 0.5f);
		ui.coinsIcon = Sprite("GameplayCoinsIcon", gameplay, "icon_coin", -560, 320).gameObject;
		ui.coins = Text("GameplayCoins", gameplay, "0", -500, 320, typeof(UIGameplayCoins));

		GameObject groupTime = ui.groupTime = At("GroupTime", gameplay, -400, 320);
		ui.groupTimeTweenPos = Slide(groupTime, 0.5f, new Vector3(-400, 520, 0), new Vector3(-400, 320, 0));
		Text("GameplayTime", groupTime, "", 0, 0, typeof(UIGameplayTime));
		Sprite("TimeBar", groupTime, "bar_time", 0, -30, typeof(UITimeBar));
		BarPanel("TimeBarPanel", groupTime, 0, -30, -100, 100, typeof(UITimeBarPanel));
		Pop(Sprite("TimeShinning", groupTime, "shinning", 0, 0, typeof(UITimeShinning)).gameObject, 0.5f, 0.5f);

		GameObject groupDistance = ui.groupDistance = At("GroupDistance", gameplay, 0, 250);
		ui.groupDistanceTweenPos = Slide(groupDistance, 0.5f, new Vector3(0, 450, 0), new Vector3(0, 250, 0));
		Sprite("DistanceBar", groupDistance, "bar_distance", 0, 0, typeof(UIDistanceBar));
		BarPanel("DistanceBarPanel", groupDistance, 0, 0, -250, 250, typeof(UIDistanceBarPanel));
		UISprite distancePos = Sprite("DistancePos", groupDistance, "icon_player", 0, 20);
		distancePos.leftAnchor.absolute = -270;
		distancePos.rightAnchor.absolute = -230;
		UIDistancePos pos = distancePos.gameObject.AddComponent<UIDistancePos>();
		pos.iniLeftAnchor = -270;
		pos.endLeftAnchor = 230;

		GameObject groupTurbos = ui.groupTurbos = At("GroupTurbos", gameplay, 520, 200, typeof(UITurbos));
		ui.groupTurbosTweenPos = Slide(groupTurbos, 0.5f, new Vector3(720, 200, 0), new Vector3(520, 200, 0));
		UITurbos turbos = groupTurbos.GetComponent<UITurbos>();
		turbos.turboEmpty = new GameObject[3];
		turbos.turboFull = new GameObject[3];
		turbos.turboWow = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			turbos.turboEmpty[i] = Sprite("TurboEmpty" + (i + 1), groupTurbos, "turbo_empty", 0, -i * 50).gameObject;
			turbos.turboFull[i] = Sprite("TurboFull" + (i + 1), groupTurbos, "turbo_full", 0, -i * 50).gameObject;
			turbos.turboWow[i] = Sprite("TurboWow" + (i + 1), groupTurbos, "turbo_wow", 0, -i * 50).gameObject;
			Pop(turbos.turboFull[i], 0.3f);
			Pop(turbos.turboWow[i], 0.3f);
			turbos.turboFull[i].SetActive(false);
			turbos.turboWow[i].SetActive(false);
		}

		GameObject turboBar = ui.turboBar = At("TurboBar", gameplay, 0, -300);
		Text("TurboBarTitle", turboBar, "TURBO!", 0, 30);
		Sprite("TurboBarFill", turboBar, "bar_turbo", 0, 0, typeof(UITurboBar));
		BarPanel("TurboBarPanel", turboBar, 0, 0, -200, 200, typeof(UITurboBarPanel));

		GameObject groupCombo = ui.groupCombo = At("GroupCombo", gameplay, 0, -240);
		Sprite("ComboBar", groupCombo, "bar_combo", 0, 0, typeof(UIComboBar));
		BarPanel("ComboBarPanel", groupCombo, 0, 0, -150, 150, typeof(UIComboBarPanel));
		Pop(Text("ComboNumber", groupCombo, "", 0, 40, typeof(UIComboNumber)).gameObject, 0.3f);
		groupCombo.SetActive(false);

		// Tutorial arrows and hands; the arrows flash on every lane change
		GameObject Arrow(string side, float x, out TweenScale scale, out TweenColor color)
		{
			GameObject a = Sprite(side + "Arrow", gameplay, "arrow_" + side.ToLower(), x, 0).gameObject;
			scale = Pop(a, 0.2f, 1.3f);
			color = Fade(a, 0.2f, gold, Color.white);
			return a;
		}
		ui.leftArrow = Arrow("Left", -500, out TweenScale leftScale, out TweenColor leftColor);
		ui.rightArrow = Arrow("Right", 500, out TweenScale rightScale, out TweenColor rightColor);
		ui.leftArrowHighlight = Sprite("LeftArrowHighlight", gameplay, "arrow_highlight", -500, 0).gameObject;
		ui.rightArrowHighlight = Sprite("RightArrowHighlight", gameplay, "arrow_highlight", 500, 0).gameObject;
		Color clear = new Color(1, 1, 1, 0);
		TweenColor leftHighlightColor = Fade(ui.leftArrowHighlight, 0.8f, Color.white, clear);
		TweenColor rightHighlightColor = Fade(ui.rightArrowHighlight, 0.8f, Color.white, clear);
		ui.leftArrowsTweenScale = new[] { leftScale, Pop(ui.leftArrowHighlight, 0.2f, 1.3f) };
		ui.rightArrowsTweenScale = new[] { rightScale, Pop(ui.rightArrowHighlight, 0.2f, 1.3f) };
		ui.leftArrowsTweenColor = new[] { leftColor, leftHighlightColor };
		ui.rightArrowsTweenColor = new[] { rightColor, rightHighlightColor };
		ui.leftHand = Sprite("LeftHand", gameplay, "hand", -400, -150).gameObject;
		ui.rightHand = Sprite("RightHand", gameplay, "hand", 400, -150).gameObject;
		Pop(ui.leftHand, 0.6f, 0.8f);
		Pop(ui.rightHand, 0.6f, 0.8f);
		foreach (GameObject go in new[] { ui.leftArrowHighlight, ui.rightArrowHighlight, ui.leftHand, ui.rightHand }) go.SetActive(false);

		UILabel cowntDown = Text("CowntDown", gameplay, "3", 0, 0);
		Pop(cowntDown.gameObject, 0.5f, 2f);
		ui.cowntDown = cowntDown.gameObject;
		cowntDown.gameObject.SetActive(false);

		// Floating texts: they rise, grow and fade out from their place
		UILabel Floating(string name, string text, float y, out TweenPosition slide)
		{
			UILabel l = Text(name, gameplay, text, 0, y);
			l.color = clear;
			Fade(l.gameObject, 1.5f, Color.white, clear);
			slide = Slide(l.gameObject, 1.5f, new Vector3(0, y - 60, 0), new Vector3(0, y, 0));
			Pop(l.gameObject, 1.5f, 0.5f);
			return l;
		}
		ui.addScore = Floating("AddScore", "", 150, out ui.addScoreTweenPos);
		ui.addTime = Floating("AddTime", "", 100, out ui.addTimeTweenPos);
		ui.bossDefeated = Floating("BossDefeated", "", 50, out ui.bossDefeatedTweenPos);
		ui.bossScaped = Floating("BossEscaped", "", 50, out ui.bossScapedTweenPos);
		ui.bossReward = Text("BossReward", gameplay, "BOSS REWARD!", 0, 0);
		ui.bossReward.color = clear;
		Fade(ui.bossReward.gameObject, 3f, gold, clear);
		Pop(Sprite("BossRewardShinning", ui.bossReward.gameObject, "shinning", 0, 0, typeof(UIEventRewardShinning)).gameObject, 0.5f, 0.5f);

		// Boss: the warning, the preparation count and the fight's time. Active in the scene so that their scripts
		// listen from the start; the race start hides them until the boss comes.
		GameObject eventNear = ui.eventNear = At("EventNear", gameplay, 0, 420);
		ui.bossNearTweenPos = Slide(eventNear, 0.5f, new Vector3(0, -200, 0), Vector3.zero);
		Text("NearEvent", eventNear, "BOSS IS NEAR", 0, 0, typeof(UINearEvent));
		Text("NearEventMeters", eventNear, "0", 0, -30, typeof(UINearEventMeters));
		ui.eventNearAlert = Text("EventNearAlert", gameplay, "WARNING!", 0, 100);
		Fade(ui.eventNearAlert.gameObject, 2f, Color.red, clear);
		ui.eventAlertSignal = Sprite("EventAlertSignal", gameplay, "alert_signal", 0, 100);
		Fade(ui.eventAlertSignal.gameObject, 1f, Color.red, Color.white);
		Pop(ui.eventAlertSignal.gameObject, 1f, 2f);
		ui.eventAlertRight = Sprite("EventAlertRight", gameplay, "alert_side", 600, 0);
		ui.eventAlertLeft = Sprite("EventAlertLeft", gameplay, "alert_side", -600, 0);
		Fade(ui.eventAlertRight.gameObject, 1f, Color.red, clear);
		Fade(ui.eventAlertLeft.gameObject, 1f, Color.red, clear);
		Text("PreparingEvent", ui.eventAlertSignal.gameObject, "", 0, -60, typeof(UIPreparingEvent));
		GameObject prepare = At("EventPrepare", gameplay, 0, 40);
		Text("PrepareTimerBossTitle", prepare, "GET READY", 0, 0, typeof(UIPrepareTimerBoss)).GetComponent<UIPrepareTimerBoss>().type = UIPrepareTimerBoss.Type.Title;
		Text("PrepareTimerBossAmount", prepare, "", 0, -40, typeof(UIPrepareTimerBoss)).GetComponent<UIPrepareTimerBoss>().type = UIPrepareTimerBoss.Type.Amount;

		GameObject groupBossTime = ui.groupBossTime = At("GroupBossTime", gameplay, 0, 420);
		ui.groupBossTimeTweenPos = Slide(groupBossTime, 0.5f, new Vector3(0, -120, 0), Vector3.zero);
		Text("BossTimeTitle", groupBossTime, "DEFEAT THE BOSS", 0, 20);
		Text("BossTimer", groupBossTime, "0", 0, -10, typeof(UITimerEvent));
		BarPanel("BossTimeBarPanel", groupBossTime, 0, -40, -200, 200, typeof(UIEventTimeBarPanel));

		Button("BttTestDead", gameplay, "button_test", "DEAD", -560, -320, typeof(UITestDead));
		Button("BttTestTurbo", gameplay, "button_test", "TURBO", -420, -320, typeof(UITestTurbo));

		// Save me
		Texture("SaveMeBack", saveMe, shadow);
		Text("Continue", saveMe, "CONTINUE?", 0, 150, typeof(UIContinue));
		Sprite("SaveMeTimer", saveMe, "timer", 0, 0, typeof(UITimer));
		Text("SaveMeTimerText", saveMe, "", 0, 0, typeof(UITimerText));
		GameObject SaveMeInfo(string name, string text, float y, out UILabel amount)
		{
			GameObject elements = At(name + "Elements", saveMe, 0, y);
			amount = Text(name + "Amount", elements, "0", -150, 0);
			Text(name + "Text", elements, text, 50, 0);
			return elements;
		}
		UISaveMeHighscore saveHighscore = Add<UISaveMeHighscore>("SaveMeHighscore", saveMe);
		saveHighscore.elements = SaveMeInfo("SaveMeHighscore", "METERS TO BEAT YOUR HIGH SCORE", -120, out saveHighscore.amount);
		UISaveMeBoss saveBoss = Add<UISaveMeBoss>("SaveMeBoss", saveMe);
		saveBoss.elements = SaveMeInfo("SaveMeBoss", "METERS TO REACH THE BOSS", -160, out saveBoss.amount);
		Button("BttGiveUp", saveMe, "button_give_up", "NO, THANKS", 0, -280, typeof(UILoser));

		// Score
		ui.backScore = Texture("BackScore", score, shadow).gameObject;
		ui.backResults = Texture("BackResults", score, Color.black);
		ui.titleTC = Fade(Text("ResultsTitle", score, "RESULTS", 0, 280).gameObject, 0.5f, clear, Color.white);
		ui.line1TC = Fade(Sprite("ResultsLine1", score, "line", 0, 240).gameObject, 0.5f, clear, Color.white);
		ui.line2TC = Fade(Sprite("ResultsLine2", score, "line", 0, -40).gameObject, 0.5f, clear, Color.white);
		ui.line3TC = Fade(Sprite("ResultsLine3", score, "line", 0, -120).gameObject, 0.5f, clear, Color.white);
		ui.newHighScore = Text("NewHighScore", score, "NEW HIGH SCORE!", 0, 200).gameObject;
		GameObject results = At("ResultsScores", score, 0, 100);
		GameObject total = At("ResultsTotal", score, 0, -80);
		ui.scoreTweenPos = new[]
		{
			Slide(results, 0.5f, new Vector3(-800, 100, 0), new Vector3(0, 100, 0)),
			Slide(total, 0.5f, new Vector3(800, -80, 0), new Vector3(0, -80, 0))
		};
		void Row(GameObject parent, string name, string title, float y, Type script)
		{
			Text(name + "Title", parent, title, -150, y);
			Text(name, parent, "0", 150, y, script);
		}
		Row(results, "ScoreDistance", "DISTANCE", 90, typeof(UIScoreDistance));
		Row(results, "ScoreExplosions", "EXPLOSIONS", 30, typeof(UIScoreExplosions));
		Row(results, "ScoreTurbo", "TURBO", -30, typeof(UIScoreTurbo));
		Row(results, "ScoreCombo", "SLIPSTREAM", -90, typeof(UIScoreCombo));
		Row(total, "ScoreTotal", "TOTAL", 0, typeof(UIScoreTotal));
		Sprite("ScoreCoinsIcon", total, "icon_coin", 250, 0);
		Text("ScoreCoins", total, "0", 320, 0, typeof(UIScoreCoins));
		// Experience won in the race, with the reward reached
		GameObject NextRewardType(string name, GameObject parent, UIScreen screen, float x, float y)
		{
			UINextRewardType type = At(name, parent, x, y, typeof(UINextRewardType)).GetComponent<UINextRewardType>();
			type.uiScreen = screen;
			type.spriteCoin = Sprite(name + "Coin", type.gameObject, "icon_coin", 0, 0);
			type.labelPlayer = Text(name + "Player", type.gameObject, "NEW CHARACTER", 0, 0);
			return type.gameObject;
		}
		GameObject scoreXP = At("ResultsXP", score, 0, -180);
		Text("ScoreLevelXP", scoreXP, "1", -250, 0, typeof(UILevelXP)).GetComponent<UILevelXP>().uiScreen = UIScreen.Score;
		Sprite("ScoreProgressXP", scoreXP, "bar_xp", -50, 0, typeof(UIProgressXP));
		Text("ScoreXP", scoreXP, "0 / 0", -50, 0, typeof(UIXP)).GetComponent<UIXP>().uiScreen = UIScreen.Score;
		Text("ScoreNextRewardInfo", scoreXP, "", 200, 0, typeof(UINextRewardInfo)).GetComponent<UINextRewardInfo>().uiScreen = UIScreen.Score;
		NextRewardType("ScoreNextRewardType", scoreXP, UIScreen.Score, 260, 0);
		Button("BttEndRace", score, "button_back", "BACK", 0, -290, typeof(UIEndRace));

		// Experience
		ui.backXP = Sprite("BackXP", xp, "back_window", 0, 0).gameObject;
		Text("XPTitle", xp, "LEVEL", -100, 150);
		Text("LevelXP", xp, "1", 0, 150, typeof(UILevelXP));
		Sprite("ProgressXP", xp, "bar_xp", 0, 60, typeof(UIProgressXP));
		Text("XP", xp, "0 / 0", 0, 60, typeof(UIXP));
		Text("RequiredXPTitle", xp, "NEXT LEVEL AT", -100, 0);
		Text("RequiredXP", xp, "0", 100, 0, typeof(UIRequiredXP));
		UINextReward nextReward = Add<UINextReward>("NextReward", xp);
		nextReward.obj = At("NextRewardElements", nextReward.gameObject, 0, -80);
		Text("NextRewardTitle", nextReward.obj, "NEXT REWARD", -100, 0);
		Text("NextRewardInfo", nextReward.obj, "", 60, 0, typeof(UINextRewardInfo));
		NextRewardType("NextRewardType", nextReward.obj, UIScreen.None, 120, 0);
		Button("BttCloseXP", xp, "button_close", null, 300, 150, typeof(UICloseXP));
		Button("BttTestIncreaseXP", xp, "button_test", "+10000 XP", -200, -200, typeof(UITestIncreaseXP));
		Button("BttTestIncreaseXPLevel", xp, "button_test", "+1 LEVEL", 0, -200, typeof(UITestIncreaseXPLevel));
		Button("BttTestResetXP", xp, "button_test", "RESET XP", 200, -200, typeof(UITestResetXP));

		// Level up
		Texture("LevelUpBack", levelUp, shadow);
		Text("LevelUpTitle", levelUp, "LEVEL UP!", 0, 150);
		Text("LevelUpLevel", levelUp, "1", 0, 60, typeof(UILevelXP)).GetComponent<UILevelXP>().uiScreen = UIScreen.LevelUpXP;
		Text("LevelUpRewardInfo", levelUp, "", -40, -40, typeof(UINextRewardInfo)).GetComponent<UINextRewardInfo>().uiScreen = UIScreen.LevelUpXP;
		NextRewardType("LevelUpRewardType", levelUp, UIScreen.LevelUpXP, 40, -40);
		Button("BttCloseLevelUpXP", levelUp, "button_ok", "OK", 0, -200, typeof(UICloseLevelUpXP));
	}
}
