/*
 * Runs the race for one scene object by listening to EventManager events while enabled and keeping
 * the shared GameplayData store up to date. StartGame loads settings for the whole session and
 * builds the list of gameplay events. StartRace resets the per-race values, sets the state to
 * Racing and may start one gameplay event. Update then runs a state machine: Racing turns timers
 * and forward movement into score meters, and TimeOut follows once race time passes the checkpoint
 * deadline. That leads to DeadEnd or to a Dead countdown that SaveMe can interrupt. Coins,
 * highscore, boss odds and the next 3 AM reset time are stored through Database.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class Gameplay : MonoBehaviour
{

	/// <summary>
	/// Phases read by Update. Offgame and Pause skip all per-frame work, and Racing, TimeOut and
	/// Dead each run their own update. DeadEnd, set in deadEndHandler, gets no per-frame work
	/// either.
	/// </summary>
	public enum State
	{
		Offgame,
		Racing,
		Pause,
		TimeOut,
		Dead,
		DeadEnd
	}
	
	//variables for gameplayevents needed timeofnewday
	private SortedList<int, GameplayEvent> gameplayEvents;

	//
	// CHECKPOINTS
	//
	private List<float> checkpointTimes;
	/// <summary>
	/// Index of the current checkpoint segment. It picks the checkpointTimes entry for the next
	/// deadline and is logged as level "L" + (index + 1). Its value at dead end is added to the
	/// saved checkpoint total.
	/// </summary>
	private int numCheckpoints;

	//
	// INMUNE
	//
	private float immuneTime;

	//
	// TURBO
	//
	private float turboTime;

	//
	// COMBO
	//
	private float comboTime;

	//
	// THEMES
	//
	private float themeTime;

	//
	// TIMEOUT
	//
	private float timeOutStateT;

	//
	// DEAD
	//
	private readonly float deadCounter = 4f;
	/// <summary>
	/// Time.time when the Dead state began. It is pushed forward on paused frames so the countdown
	/// stands still.
	/// </summary>
	private float deadStateT;
	
	//
	// METERS
	//
	private float playerPos;
	/// <summary>
	/// Player z from the previous metered frame. The difference from playerPos is the distance
	/// covered in that frame.
	/// </summary>
	private float playerPrevPos;
	/// <summary>
	/// Scale applied only to distance meters, set once per game.
	/// </summary>
	private int metersFactor;
	
	//
	// ANALYTICS
	//
	private bool pauseDeadCounter = false;
	/// <summary>
	/// Meter totals at the last checkpoint crossing. Analytics events log the difference, so each
	/// log covers only the current segment.
	/// </summary>
	private float checkpointDistanceMeters;
	private float checkpointExplosionsMeters;
	private float checkpointComboMeters;
	private float checkpointTurboMeters;
	/// <summary>
	/// Largest ComboAmount this race. It is reset per race, not per checkpoint.
	/// </summary>
	private int highestCombo;
	/// <summary>
	/// Set once per race when TotalMeters first passes the stored highscore, so OnInvictusScore
	/// fires only once.
	/// </summary>
	private bool invictusScore;

    /// <summary>
    /// True when no reset time was stored (-1) or the stored 3 AM reset time has passed. The next
    /// race then starts the first gameplay event without rolling odds.
    /// </summary>
    private bool isNewDay = true;

    //BOSS VARIABLE
    private bool isBoss = false;


	//timeofday variable
	private long timeOfNewDay;

	//
	// MONOBEHAVIOUR
	//
	
	private void Start()
    {
        // The stored time must be read before setTimeOfNewDay overwrites it. For example, if 03:00
        // today is stored and the app opens at 10:00, isNewDay is true and 03:00 tomorrow is
        // saved, so a restart later today sees false.
        timeOfNewDay = Database.LoadTimeOfNewDay();
        isNewDay = timeOfNewDay == -1 || System.DateTime.Now.Ticks > timeOfNewDay;
        setTimeOfNewDay();
    }

    /// <summary>
    /// Subscriptions follow the enabled state, so a disabled component gets no events.
    /// </summary>
    private void OnEnable () {
		addListeners();
	}
	
	private void OnDisable () {
		removeListeners();
	}
	
	//
	// EVENTS
	//
	
	private void addListeners () {
		//
		// GAMEPLAY
		//
		EventManager.StartGame += startGameHandler;
		EventManager.StartRace += startRaceHandler;
        EventManager.EndRace += endRaceHandler;
        EventManager.CheckpointCrossing += checkpointCrossingHandler;
        EventManager.TakeTurbo += takeTurboHandler;
        EventManager.AddCombo += addComboHandler;
        EventManager.PlayerHit += playerHitHandler;
        EventManager.OpponentExplosion += opponentExplosion;
        EventManager.SaveMe += saveMeHandler;
        EventManager.DeadEnd += deadEndHandler;
        EventManager.PauseSaveMeTimer += pauseSaveMeTimerHandler;

        EventManager.TakeCoin += takeCoinHandler;
        EventManager.DoubleScoreCoins += doubleScoreCoinsHandler;

        EventManager.EnableTurbo += enableTurboHandler;
        EventManager.DisableTurbo += disableTurboHandler;
        EventManager.EnableImmune += enableImmuneHandler;
		EventManager.DisableImmune += disableImmuneHandler;

        //BossEvents
        EventManager.PrepareBoss += prepareBossHandler;
        EventManager.EndBoss += endBossHandler;
	}
	
	/// <summary>
	/// Must mirror addListeners exactly, or a handler stays subscribed after disable.
	/// </summary>
	private void removeListeners () {
		//
		// GAMEPLAY
		//
		EventManager.StartGame -= startGameHandler;
		EventManager.StartRace -= startRaceHandler;
        EventManager.EndRace -= endRaceHandler;
        EventManager.CheckpointCrossing -= checkpointCrossingHandler;
        EventManager.TakeTurbo -= takeTurboHandler;
        EventManager.AddCombo -= addComboHandler;
        EventManager.PlayerHit -= playerHitHandler;
        EventManager.OpponentExplosion -= opponentExplosion;
        EventManager.SaveMe -= saveMeHandler;
        EventManager.DeadEnd -= deadEndHandler;
        EventManager.PauseSaveMeTimer -= pauseSaveMeTimerHandler;
        
        EventManager.TakeCoin -= takeCoinHandler;
        EventManager.DoubleScoreCoins -= doubleScoreCoinsHandler;

        EventManager.EnableTurbo -= enableTurboHandler;
        EventManager.DisableTurbo -= disableTurboHandler;
        EventManager.EnableImmune -= enableImmuneHandler;
		EventManager.DisableImmune -= disableImmuneHandler;

        //BossEvents
        EventManager.PrepareBoss -= prepareBossHandler;
        EventManager.EndBoss -= endBossHandler;
    }
	
	//
	// EVENT HANDLERS
	//
	
	private void startGameHandler (object sender, StartGameEventArgs e) {
		// Settings fixed for the whole session; per-race settings arrive later in
		// startRaceHandler.
		GameplayData.PlayersCategory = e.PlayersCategory;
		GameplayData.GameDirection = e.GameDirection;
		GameplayData.GameStaticType = e.GameStaticType;
		GameplayData.Shots = e.Shots;
		
		initGameMeters(e.AddMetersTurbo, e.AddMetersExplosion, e.AddMetersCombo, e.MetersFactor);
		initTrafficSpeeds(e.SpeedTraffic, e.SpeedSlowTraffic);
		initAccelerations(e.AccelPlayerFw, e.AccelPlayerBw, e.AccelOpponentFw, e.AccelOpponentBw, e.SuperAccelOpponentFw);
		
		initGameSlipStream(e.DistSlipsteam, e.MaxCombos, e.AddTimeCombos, e.NumCombosAddTime);
		initGameImmune(e.ImmuneDuration);
		initGameTurbo(e.TurbosToEnable);
		initGameCheckpoint(e.CheckpointTimes);
		initGameTheme(e.ThemeIni, e.ThemeChangeTimeMin, e.ThemeChangeTimeMax);
		initSaveMe(e.AddTimeSaveMe);

        //
        //Gameplay Events
        //
        gameplayEvents = new SortedList<int, GameplayEvent>();
		// initEventsData adds the boss entry to the fresh list. Each StartGame builds a new list,
		// so the same priority key is never added twice.
		initEventsData (e.GameplayEventsData);
	}
	
	private void startRaceHandler (object sender, StartRaceEventArgs e) {
		// Per-race counters are cleared before each system's race init runs.
		GameplayData.RaceTime = 0f;
        GameplayData.Coins = 0;
        GameplayData.SaveMeCount = 0;
        GameplayData.TutorialTime = 0f;

        GameplayData.Player = e.SelectedPlayer;
		GameplayData.PlayerInd = e.SelectedPlayerInd;
		
		initRaceMeters ();
		initPlayerSpeeds (e.SpeedPlayer, e.SpeedPlayerMax);
		initRaceSlipStream (e.ComboSpeedInc, e.ComboDuration);
		initRaceImmune ();
		initRaceTurbo (e.TurboSpeedInc, e.TurboDuration);
		initHit (e.HitSpeedDec, e.HitDuration);
		initRaceCheckpoint ();
		initRaceTheme ();
		
		// Set before the event choice so the next Update already runs racing logic.
		GameplayData.GameplayState = State.Racing;
		//FTUE ?
	    if (!Database.LoadTutorialDone())
	    {
	        // No gameplay event is chosen until the tutorial is done.
	        EventManager.OnStartTutorial();
	    }else if (isNewDay)
	    {
	        // SortedList orders entries by key, so Values[0] has the lowest priority number; it
	        // starts without a roll. initEvent runs while isNewDay is still true, so boss odds are
	        // not reduced on this race.
	        initEvent(gameplayEvents.Values[0]);
	        isNewDay = false;
            Debug.Log(">>>> PRIMERA PARTIDA " );
            Debug.Log(">>>> Odds: " + gameplayEvents.Values[0].odds);
        }
	    else
	    {
	        // Entries are tried in ascending priority order. Each rolls 0–100 against its odds,
	        // and the first success starts. For example, with odds 30 a roll of 12.4 starts that
	        // event, while 55 moves on to the next entry.
	        int i = 0;
	        bool isChosen = false;
	        while (!isChosen && i < gameplayEvents.Count)
	        {
	            Debug.Log(">>>> Odds: " + gameplayEvents.Values[i].odds);
	            if (Random.Range(0f, 100f) < gameplayEvents.Values[i].odds)
	            {
	                isChosen = true;
                    initEvent(gameplayEvents.Values[i]);
	            }
	                i++;
                

	        }
        }
	    //AlleTro LOGS

	    AlleTro.Bridge.logEventGoogleAnalytics("CheckPoint", "L0", "Player" + (e.SelectedPlayerInd+1 < 10? "0":"") + (e.SelectedPlayerInd + 1) + (Database.IsFirstRaceDone() ? "" : ("_ftue")), null );
	}

    private void initEventsData(GameplayEventsData data)
    {
        // Stored globally so initEvent and the boss handlers can read it; initBossData needs it
        // right away.
        GameplayData.events = data;

        initBossData();
    }


    private void initEvent(GameplayEvent chosenOne)
    {
        GameplayEventsData events = GameplayData.events;
        switch (chosenOne.id)
        {
            case GameplayEvent.GameplayEventId.Boss:
                EventManager.OnInitBoss(events.boss.BossNearDistMin, events.boss.BossNearDistMax
                    , events.boss.BossDistToEventMin, events.boss.BossDistToEventMax, events.boss.BossDuration);
                // On races after the first of the day, each started boss lowers the stored odds by
                // BossOddsDec and updates the list entry too. With base 40 and decrement 10, odds
                // go 40, 30, 20, and the next new day restores the base.
                if (!isNewDay)
                {
                    float odds = Database.LoadBossOdds(events.boss.BossOdds) - events.boss.BossOddsDec;
                    Database.SaveBossOdds(odds);
                    chosenOne.odds = odds;
                }
                break;
            case GameplayEvent.GameplayEventId.CoinStorm:
                break;
        }
    }
    private void endRaceHandler (object sender, System.EventArgs e) {
		// Clears the player reference and leaves racing, then marks the first race done and writes
		// to disk.
		GameplayData.Player = null;
		GameplayData.GameplayState = State.Offgame;

		if(!Database.IsFirstRaceDone())
		{
			Database.SaveFirstRaceDone();
		}

		Database.SaveToDisk ();
	}
	
	private void deadEndHandler (object sender, System.EventArgs e) {
		// Adds this race's coins to the saved balance and records the last score. A new highscore
		// is also reported to the leaderboard when the player is authenticated.
		GameplayData.GameplayState = State.DeadEnd;
		
		Database.SaveCoins (Database.LoadCoins() + GameplayData.Coins);
		Database.SaveLastScore (GameplayData.TotalMeters);
		if (GameplayData.TotalMeters > Database.LoadHighscore()) {
			Database.SaveHighscore (GameplayData.TotalMeters);
			if (AppEventHandler.IsPlayerGameCenterAuthenticated ()) {
				AlleTro.Bridge.reportScore (GameplayData.TotalMeters, AppEventHandlerData.Instance.LeaderboardId);
			}
		}
		// numCheckpoints counts crossings this race, since it restarts at 0 each race and a SaveMe
		// keeps it.
		Database.SaveTotalCheckpoints (Database.LoadTotalCheckpoints() + numCheckpoints);

        Database.SaveToDisk ();
	}
	
	private void pauseSaveMeTimerHandler (object sender, System.EventArgs e) {
		// Cleared again only when a new Dead state starts.
		pauseDeadCounter = true;
	}
	
	private void initTrafficSpeeds (float speedIniTraffic, float speedIniSlowTraffic) {
		GameplayData.SpeedIniTraffic = speedIniTraffic;
		GameplayData.SpeedIniSlowTraffic = speedIniSlowTraffic;
	}
	
	private void initPlayerSpeeds (float speedNormalPlayer, float speedMaxPlayer) {
		GameplayData.SpeedNormalPlayer = speedNormalPlayer;
		GameplayData.SpeedMaxPlayer = speedMaxPlayer;
	}
	
	private void initAccelerations (float accelPlayerFw, float accelPlayerBw, float accelOpponentFw, float accelOpponentBw, float superAccelOpponentFw) {
		GameplayData.AccelPlayerFw = accelPlayerFw;
		GameplayData.AccelPlayerBw = accelPlayerBw;
		GameplayData.AccelOpponentFw = accelOpponentFw;
		GameplayData.AccelOpponentBw = accelOpponentBw;
		GameplayData.SuperAccelOpponentFw = superAccelOpponentFw;
	}

	//
	// UPDATE GAMEPLAY
	//
	
	private void Update () {
		// Offgame and Pause freeze every timer, because all timing runs from here.
		if (GameplayData.GameplayState == State.Offgame
		 || GameplayData.GameplayState == State.Pause) {
			return;
		}
		
		if (GameplayData.GameplayState == State.Racing) {
			updateRacingState();
			return;
		}
		
		if (GameplayData.GameplayState == State.TimeOut) {
			updateTimeOutState();
			return;
		}
		
		if (GameplayData.GameplayState == State.Dead) {
			updateDeadState();
			return;
		}
	}
	
	private void updateRacingState () {
		// During the tutorial only TutorialTime grows, so RaceTime stays put and the deadline
		// cannot be reached.
		if (GameplayData.TutorialActive) {
			updateTutorialTime();
		} else {
			updateRaceTime();
		}
		// Boss time is added to the deadline before the timeout check in the same frame.
		updateImmune();
		updateTurbo();
		updateSlipStream();
		updateMeters();
        updateBoss();
        
        if (raceTimeExeeded()) {
			// Immunity is switched off before the state changes to TimeOut.
			if (GameplayData.IsImmuneEnabled) {
				EventManager.OnDisableImmune();
			}
			SetStateTimeOut();
		}
	}
	
	private void updateRaceTime () {
		GameplayData.RaceTime += Time.deltaTime;
	}
	
	private void updateTutorialTime () {
		GameplayData.TutorialTime += Time.deltaTime;
	}
	
	private bool raceTimeExeeded () {
		// An active turbo holds off timeout even past the deadline. With RaceTime 31 and
		// CheckpointTime 30 this returns false while turbo is on, and true once it ends.
		return ((GameplayData.RaceTime > GameplayData.CheckpointTime) && ! GameplayData.IsTurboEnabled);
	}
	
	private void opponentExplosion (object sender, OpponentExplosionEventArgs e) {
		// Only explosions caused by the player score, and boss explosions never do.
		if (e.OtherIsPlayer && !e.IsBoss) {
			addExplosionsMeters (GameplayData.AddMetersExplosion);
		}
	}

    private void doubleScoreCoinsHandler(object sender, System.EventArgs e)
    {
        // Doubles the race coins and adds the extra half to the stored balance at once. For
        // example, 15 coins become 30 and the stored balance grows by 15.
        int coinsToAdd = GameplayData.Coins;
        GameplayData.Coins += coinsToAdd;

        Database.SaveCoins(Database.LoadCoins() + coinsToAdd);
        Database.SaveToDisk();
    }

    //
    // PAUSE
    //

    private void OnApplicationPause(bool paused) {
		//Lo primero es comprobar si estabas jugando, sino no te pauses
		if (GameplayData.GameplayState == State.Racing && !paused && !GameplayData.TutorialActive) {
			// Runs when the app returns to the foreground during a non-tutorial race: the game
			// pauses for two seconds and then resumes.
			StartCoroutine(unSuspend(2f));
			EventManager.OnUnSuspend();
		}
	}
	
	private IEnumerator unSuspend(float countDown) {
		// Resume sets Racing whatever the state was before the pause.
		Pause();
		yield return new WaitForSeconds(countDown);
		Resume();
	}
	
	public void Pause() {
		GameplayData.GameplayState = State.Pause;
		
		EventManager.OnPause(false);
	}
	
	public void Resume() {
		GameplayData.GameplayState = State.Racing;
		
		EventManager.OnResume();
	}
	
	//
	// METERS
	//
	
	private void initGameMeters (int metersTurbo, int metersExplosion, int metersCombo, int metersFactor) {
		// The factor stays private to this component; the add amounts are shared through
		// GameplayData.
		this.metersFactor = metersFactor;
		
		GameplayData.AddMetersTurbo = metersTurbo;
		GameplayData.AddMetersExplosion = metersExplosion;
		GameplayData.AddMetersCombo = metersCombo;
	}
	
	private void initRaceMeters () {
		invictusScore = false;
		
		GameplayData.TotalMeters = 0;
		GameplayData.RealMeters = 0;
		GameplayData.DistanceMeters = 0;
		GameplayData.ExplosionsMeters = 0;
		GameplayData.ComboMeters = 0;
		GameplayData.TurboMeters = 0;
		
		// Both positions are zeroed, so the first metered frame measures from world z 0.
		playerPos = playerPrevPos = 0f;
	}
	
    private int MetersMultiplier
    {
        // The combo count is the score multiplier, with a floor of 1. With a combo of 3, an
        // explosion worth 50 adds 150.
        get { return GameplayData.ComboAmount == 0 ? 1 : GameplayData.ComboAmount; }
	}
	
	private void updateMeters () {
		// CeilToInt counts any forward fraction as a whole meter. A move from 12.3 to 13.1 adds 1,
		// and a move of -0.4 adds 0.
		playerPrevPos = playerPos;
		playerPos = GameplayData.Player.transform.position.z;
		
		addDistanceMeters (Mathf.CeilToInt(playerPos - playerPrevPos));

        updateAchievements();

        //invictus
        if (GameplayData.TotalMeters > Database.LoadHighscore() && !invictusScore) {
			// The highscore is read from Database on every metered frame.
			invictusScore = true;
			EventManager.OnInvictusScore ();
		}
	}

    private void updateAchievements()
    {
        // Starts from the saved index of the next achievement and checks every later threshold
        // each frame. Achievements is indexed alongside AchievementPoints. For example, with saved
        // 2, thresholds [100, 500, 1000, 5000] and 1200 meters, index 2 unlocks and 3 is saved.
        int point = Database.LoadPlayerAchievements();
        while (point < AppEventHandlerData.Instance.AchievementPoints.Length)
        {
            if (GameplayData.TotalMeters >= AppEventHandlerData.Instance.AchievementPoints[point])
            {
                if (AppEventHandler.IsPlayerGameCenterAuthenticated())
                {
                    AlleTro.Bridge.UnlockAchievement(AppEventHandlerData.Instance.Achievements[point]);
                }
                Database.SavePlayerAchievements(point + 1);
            }
            point++;
        }
    }
	
	private void addDistanceMeters (int meters) {
		// Meters are not added while the tutorial is active.
		if (! GameplayData.TutorialActive) {
			GameplayData.RealMeters += meters;
			// RealMeters is unscaled. Distance also gets the combo multiplier and metersFactor, so
			// 2 meters with combo 3 and factor 5 gives 30.
			GameplayData.DistanceMeters += meters * MetersMultiplier * metersFactor;
			GameplayData.TotalMeters += meters * MetersMultiplier * metersFactor;
		}
	}
	
	private void addExplosionsMeters (int meters) {
		if (! GameplayData.TutorialActive) {
			GameplayData.ExplosionsMeters += meters * MetersMultiplier;
			GameplayData.TotalMeters += meters * MetersMultiplier;
			// The event carries the base amount before the multiplier.
			EventManager.OnAddExplosionMeters (meters);
		}
	}
	
	private void addComboMeters (int meters) {
		if (! GameplayData.TutorialActive) {
			GameplayData.ComboMeters += meters * MetersMultiplier;
			GameplayData.TotalMeters += meters * MetersMultiplier;
			// The event carries the amount after the multiplier.
			EventManager.OnAddComboMeters (meters * MetersMultiplier);
		}
	}
	
	private void addTurboMeters (int meters) {
		if (! GameplayData.TutorialActive) {
			// Turbo meters get no multiplier.
			GameplayData.TurboMeters += meters;
			GameplayData.TotalMeters += meters;
			EventManager.OnAddTurboMeters (meters);
		}
	}
	
	//
	// TIMEOUT
	//
	
	private void SetStateTimeOut () {
		GameplayData.GameplayState = State.TimeOut;
		// Timestamp for the three-second delay; meters keep counting while timed out.
		timeOutStateT = Time.time;
		
		EventManager.OnRaceTimeOut();
	}
	
	private void updateTimeOutState () {
		updateMeters();
		
		if (Time.time - timeOutStateT > 3f) {
			// After three seconds, listeners are asked for race XP (0 if none answer) and the
			// segment stats are logged. The game then ends at once when Database.LoadNoAds() is
			// true, or else starts the Dead countdown.
			AskForRaceXPEventArgs args = EventManager.OnAskForRaceXP ();
			AlleTro.Bridge.logEventGoogleAnalytics ("Dead", "L"+(numCheckpoints + 1), (int)(GameplayData.ExplosionsMeters - checkpointExplosionsMeters) + "_"
				+ (int)(GameplayData.TurboMeters - checkpointTurboMeters) + "_" 
				+ (int)(GameplayData.ComboMeters - checkpointComboMeters) + "_"
				+ highestCombo + "_"
				+ (int)(GameplayData.DistanceMeters - checkpointDistanceMeters) + "_"
				+ (int)(GameplayData.CheckpointEnd - GameplayData.Player.transform.position.z) + "_"
			    + (int)((args != null ? args.RaceXP : 0f)) + (Database.IsFirstRaceDone() ? "" : "_ftue"), null);
			AlleTro.Bridge.logEventGoogleAnalytics ("CoinsBalanceChange", "Gameplay+" + GameplayData.Coins, "" + (Database.LoadCoins() +GameplayData.Coins), null);

			if (Database.LoadNoAds ()) {
				EventManager.OnDeadEnd();
			} else {
				SetDeadState();
			}
		}
	}
	
	//
	// DEAD
	//
	
	private void SetDeadState () {
		// Starts a deadCounter-second countdown and clears any pause left from an earlier Dead
		// state.
		GameplayData.GameplayState = State.Dead;
		deadStateT = Time.time;
		pauseDeadCounter = false;
		
		EventManager.OnRaceDead(deadCounter);
	}
	
	private void updateDeadState () {
		if (pauseDeadCounter) {
			// Moving the start time forward by each frame's duration keeps the elapsed time
			// constant while paused.
			deadStateT += Time.deltaTime;
		}
		
		GameplayData.DeadCounter = (Time.time - deadStateT);
		
		if (deadTimeExceeded()) {
			EventManager.OnDeadEnd();
		}
	}
	
	private bool deadTimeExceeded () {
		// For example, started at 10.0 and now 14.1 gives 4.1 > 4, so this returns true.
		return ((Time.time - deadStateT) > deadCounter);
	}
	
	//
	// SAVE ME
	//
	private void initSaveMe (float time) {
		// Seconds added to the checkpoint deadline on each save.
		GameplayData.AddTimeSaveMe = time;
	}
	
	private void saveMeHandler (object sender, SaveMeEventArgs e) {
		// Boss and normal saves log the same fields under different event names.
		if (e.Boss) {
			AlleTro.Bridge.logEventGoogleAnalytics ("SaveMeBoss", "L"+(numCheckpoints + 1), (int)(GameplayData.ExplosionsMeters - checkpointExplosionsMeters) + "_"
			                                        + (int)(GameplayData.TurboMeters - checkpointTurboMeters) + "_" 
			                                        + (int)(GameplayData.ComboMeters - checkpointComboMeters) + "_"
			                                        + highestCombo + "_"
			                                        + (int)(GameplayData.DistanceMeters - checkpointDistanceMeters) + "_"
			                                        + (int)(GameplayData.CheckpointEnd - GameplayData.Player.transform.position.z)
											                                        + (Database.IsFirstRaceDone() ? "" : "_ftue"), null);
		}else {
			AlleTro.Bridge.logEventGoogleAnalytics ("SaveMe", "L"+(numCheckpoints + 1), (int)(GameplayData.ExplosionsMeters - checkpointExplosionsMeters) + "_"
			                                        + (int)(GameplayData.TurboMeters - checkpointTurboMeters) + "_" 
			                                        + (int)(GameplayData.ComboMeters - checkpointComboMeters) + "_"
			                                        + highestCombo + "_"
			                                        + (int)(GameplayData.DistanceMeters - checkpointDistanceMeters) + "_"
			                                        + (int)(GameplayData.CheckpointEnd - GameplayData.Player.transform.position.z)
											                                        + (Database.IsFirstRaceDone() ? "" : "_ftue"), null);
		}
		// The deadline is rebuilt from the current RaceTime first, so the new limit counts from
		// now rather than from a deadline already passed. After that the combo is cleared, racing
		// resumes and the save is counted.
		initCheckpointSaveMe();
		resetSlipStream();
		GameplayData.GameplayState = State.Racing;
		GameplayData.SaveMeCount++;
	}
	
	//
	// THEMES
	//
	
	private void initGameTheme (ThemeId themeIni, float themeChangeTimeMin, float themeChangeTimeMax) {
		GameplayData.ThemeIni = themeIni;
		GameplayData.ThemeChangeTimeMin = themeChangeTimeMin;
		GameplayData.ThemeChangeTimeMax = themeChangeTimeMax;
	}
	
	private void initRaceTheme () {
		// Baseline for measuring time since the last theme change.
		themeTime = 0f;
	}
	
	private void updateTheme () {
		// A change is forced after ThemeChangeTimeMax seconds; after ThemeChangeTimeMin each call
		// has a 5 in 1000 chance. With Min 20 and Max 40, a call at 25 seconds has a 0.5% chance,
		// and one at 40.1 always changes.
		if ((GameplayData.RaceTime - themeTime > GameplayData.ThemeChangeTimeMax) ||
			(GameplayData.RaceTime - themeTime > GameplayData.ThemeChangeTimeMin && Random.Range(0, 1000) < 5)) {
			
			EventManager.OnChangeTheme();
			themeTime = GameplayData.RaceTime;
		}
	}
	
	//
	// CHECKPOINTS
	//
	
	private void initGameCheckpoint (List<float> times) {
		// The list is kept as passed and must hold at least one entry, since later entries fall
		// back to its last one.
		checkpointTimes = times;
	}
	
	private void initRaceCheckpoint () {
		// Zeroing first makes the carry-over term in setCheckpointTime 0, so the first deadline
		// equals checkpointTimes[0].
		GameplayData.CheckpointTime = 0f;
		updateCheckpoint(0);

		checkpointDistanceMeters = 0f;
		checkpointExplosionsMeters = 0f;
		checkpointComboMeters = 0f;
		checkpointTurboMeters = 0f;
	}
	
	private void initCheckpointSaveMe () {
		GameplayData.CheckpointTime = GameplayData.RaceTime;
		// Reuses the current segment's duration and adds AddTimeSaveMe.
		updateCheckpoint(numCheckpoints, GameplayData.AddTimeSaveMe);
	}
	
	private void updateCheckpoint (int currentCheckpoint, float extraTime = 0f) {
		numCheckpoints = currentCheckpoint;
		setCheckpointTime(extraTime);
	}
	
	private void setCheckpointTime (float extraTime) {
		if (numCheckpoints >= 0 && numCheckpoints < checkpointTimes.Count) {
			// The new deadline is the old deadline plus the segment time plus extra, so unused
			// time carries over. With times [30, 25, 20], a crossing at 22 against a deadline of
			// 30 gives 22 + 25 + 8 = 55. Indices past the end reuse the last entry.
			GameplayData.CheckpointTime = GameplayData.RaceTime + checkpointTimes[numCheckpoints]
			+ (GameplayData.CheckpointTime - GameplayData.RaceTime) + extraTime;
		} else {
			GameplayData.CheckpointTime = GameplayData.RaceTime + checkpointTimes[checkpointTimes.Count-1]
			+ (GameplayData.CheckpointTime - GameplayData.RaceTime) + extraTime;
		}
	}
	
	private void addExtraTime (float time) {
		// Moves the deadline directly; combo and boss bonuses use this.
		GameplayData.CheckpointTime += time;
	}
	
	private void checkpointCrossingHandler (object sender, System.EventArgs e) {
		//LOGS
		AlleTro.Bridge.logEventGoogleAnalytics ("CheckPoint", "L"+(numCheckpoints + 1), (int)(GameplayData.ExplosionsMeters - checkpointExplosionsMeters) + "_"
		                                        + (int)(GameplayData.TurboMeters - checkpointTurboMeters) + "_" 
		                                        + (int)(GameplayData.ComboMeters - checkpointComboMeters) + "_"
		                                        + highestCombo + "_"
		                                        + (int)(GameplayData.DistanceMeters - checkpointDistanceMeters) + "_"
		                                        + (GameplayData.IsTurboEnabled?1:0) + "_"
		                                        + Mathf.Ceil((GameplayData.CheckpointTime - GameplayData.RaceTime)<0?0:(GameplayData.CheckpointTime - GameplayData.RaceTime))						                                        + (Database.IsFirstRaceDone() ? "" : "_ftue"), null);
		// Snapshots are taken after the log, so the next segment's differences start here.
		checkpointDistanceMeters = GameplayData.DistanceMeters;
		checkpointExplosionsMeters = GameplayData.ExplosionsMeters;
		checkpointComboMeters = GameplayData.ComboMeters;
		checkpointTurboMeters = GameplayData.TurboMeters;

		// Crossing after the deadline without turbo cancels the timeout and returns to Racing; the
		// check must run before updateCheckpoint extends the deadline.
		if (raceTimeExeeded ()) {
			GameplayData.GameplayState = State.Racing;
			EventManager.OnAbortRaceTimeOut();
		}

		updateCheckpoint(numCheckpoints+1);
	}
	
	//
	// TURBO
	//
	
	private void initGameTurbo (int turboMax) {
		// Pickups needed to trigger a turbo.
		GameplayData.TurboMax = turboMax;
	}
	
	private void initRaceTurbo (float turboSpeedInc, float turboDuration) {
		GameplayData.IsTurboEnabled = false;
		GameplayData.IsTurboEnding = false;
		GameplayData.TurboAmount = 0;
		GameplayData.TurboSpeedInc = turboSpeedInc;
		GameplayData.TurboDuration = turboDuration;
		turboTime = 0f;
	}
	
	private void takeTurboHandler (object sender, TakeTurboEventArgs e) {
		if (! raceTimeExeeded()) {
			// Pickups don't count once the deadline has passed. With TurboMax 3, the third pickup
			// resets the count to 0 and calls OnEnableTurbo; enableTurboHandler turns turbo on
			// here.
			GameplayData.TurboAmount = GameplayData.TurboAmount + 1;
			
			if (GameplayData.TurboAmount >= GameplayData.TurboMax) {
				GameplayData.TurboAmount = 0;
				
				EventManager.OnEnableTurbo();
			}
		}
	}
	
	private void enableTurbo () {
		GameplayData.IsTurboEnabled = true;
		GameplayData.IsTurboEnding = false;
		// The start time drives expiry. The combo is cleared because addComboHandler rejects
		// combos while turbo is on.
		turboTime = GameplayData.RaceTime;
		addTurboMeters(GameplayData.AddMetersTurbo);
		resetSlipStream();
	}
	
	private void disableTurbo () {
		GameplayData.IsTurboEnabled = false;
		GameplayData.IsTurboEnding = false;
	}
	
	private void updateTurbo () {
		if (GameplayData.IsTurboEnabled) {
			// With duration 10 started at 50, IsTurboEnding is set after 57 and the disable event
			// is raised after 60.
			if (GameplayData.RaceTime > turboTime + GameplayData.TurboDuration - 3f) {
				GameplayData.IsTurboEnding = true;
			}
			
			if (GameplayData.RaceTime > turboTime + GameplayData.TurboDuration) {
				EventManager.OnDisableTurbo();
			}
		}
	}
	
	private void enableTurboHandler (object sender, System.EventArgs e) {
		enableTurbo();
	}
	
	private void disableTurboHandler (object sender, System.EventArgs e) {
		disableTurbo();
	}

	//
	// IMMUNE
	//
	private void initGameImmune (float immuneDuration) {
		GameplayData.ImmuneDuration = immuneDuration;
	}
	
	private void initRaceImmune () {
		GameplayData.IsImmuneEnabled = false;
		immuneTime = 0f;
	}
	
	private void enableImmune () {
		// No immunity is granted once the deadline has passed.
		if (! raceTimeExeeded()) {
			GameplayData.IsImmuneEnabled = true;
			immuneTime = GameplayData.RaceTime;
		}
	}
	
	private void disableImmune () {
		GameplayData.IsImmuneEnabled = false;
	}
	
	private void updateImmune () {
		if (GameplayData.IsImmuneEnabled) {
			// Immunity ends after its duration or as soon as the deadline has passed.
			if (GameplayData.RaceTime > immuneTime + GameplayData.ImmuneDuration || raceTimeExeeded()) {
				EventManager.OnDisableImmune();
			}
		}
	}
	
	private void enableImmuneHandler (object sender, System.EventArgs e) {
		enableImmune();
	}
	
	private void disableImmuneHandler (object sender, System.EventArgs e) {
		disableImmune();
	}
	
	//
	// SLIP STREAM
	//
	private void initGameSlipStream (float distSlipsteam, int maxCombos, float addTimeCombos, int numCombosAddTime) {
		GameplayData.DistSlipsteam = distSlipsteam;
		GameplayData.MaxCombos = maxCombos;
		GameplayData.AddTimeCombos = addTimeCombos;
		GameplayData.NumCombosAddTime = numCombosAddTime;
	}
	
	private void initRaceSlipStream (float speedInc, float duration) {
		resetComboAmount();
		GameplayData.ComboSpeedInc = speedInc;
		GameplayData.ComboDuration = duration;
		// The highest combo is tracked per race.
		highestCombo = 0;
	}
	
	private void resetSlipStream () {
		resetComboAmount();
	}
	
	private void resetComboAmount () {
		GameplayData.ComboAmount = 0;
		EventManager.OnDisableSlipSteam();
	}
	
	private void addComboHandler (object sender, AddComboEventArgs e) {
		if (! GameplayData.IsTurboEnabled && ! raceTimeExeeded()) {
			// The first combo enables slipstream and later ones add to it.
			if (GameplayData.ComboAmount == 0) {
				EventManager.OnEnableSlipSteam();
			} else {
				EventManager.OnAddSlipSteam();
			}
			
			int newComboAmount = e.Amount;
			// Caps the total at MaxCombos. With max 5, amount 4 and +3, only 1 is added. At the
			// cap, 0 is added, but meters and the combo timer still refresh.
			if (GameplayData.ComboAmount + newComboAmount >= GameplayData.MaxCombos) {
				newComboAmount = GameplayData.MaxCombos - GameplayData.ComboAmount;
			}
			GameplayData.ComboAmount += newComboAmount;
			if(GameplayData.ComboAmount > highestCombo) {
				highestCombo = GameplayData.ComboAmount;
			}
			// Each combo restarts the ComboDuration window.
			comboTime = GameplayData.RaceTime;
			addComboMeters(GameplayData.AddMetersCombo);
			
			// Time is added only when exactly one combo raised the total to a multiple of
			// NumCombosAddTime, which must be nonzero. With 3, going from 2 to 3 adds time, but a
			// +2 jump from 1 to 3 does not.
			if (newComboAmount == 1 && GameplayData.ComboAmount % GameplayData.NumCombosAddTime == 0) {
				addExtraTime (GameplayData.AddTimeCombos);
				EventManager.OnAddTime(GameplayData.AddTimeCombos);
			}
		}
	}
	
	private void updateSlipStream () {
		if (GameplayData.ComboAmount > 0) {
			// The combo ends when ComboDuration passes since the last combo, or once the deadline
			// has passed.
			if (GameplayData.RaceTime - comboTime > GameplayData.ComboDuration || raceTimeExeeded ()) {
				resetComboAmount ();
			}
		}
	}
	//
	//HIT
	//
	private void playerHitHandler (object sender, PlayerHitEventArgs e) {
		// Only front hits break the combo.
		if (e.FrontHit) {
			resetComboAmount();
		}
	}
	
	private void initHit (float hitSpeedDec, float hitDuration) {
		GameplayData.HitSpeedDec = hitSpeedDec;
		GameplayData.HitDuration = hitDuration;
	}

    //
    // COINS
    //
    private void takeCoinHandler(object sender, TakeCoinEventArgs e)
    {
        // Race-only count; deadEndHandler moves it into the saved balance.
        GameplayData.Coins++;
    }

    //
    // BOSS
    //

    private void initBossData()
    {
        // A new day saves the base odds; otherwise the stored odds are loaded, with the base
        // passed in. The boss entry is keyed by BossPriority, which sets its place in the roll
        // order.
        isBoss = false;
        float odds = GameplayData.events.boss.BossOdds;
        if (isNewDay)
        {
            Database.SaveBossOdds(odds);
        }
        else
        {
            odds = Database.LoadBossOdds(odds);
        }
        gameplayEvents.Add(GameplayData.events.boss.BossPriority, new GameplayEvent(GameplayEvent.GameplayEventId.Boss, odds));
    }

    private void prepareBossHandler(object sender, System.EventArgs e)
    {
        // True between PrepareBoss and EndBoss; updateBoss reads it.
        isBoss = true;
    }

    private void endBossHandler(object sender, EndBossEventArgs e)
    {
        isBoss = false;
        if (e.Success)
        {
            // Coins are paid only on success, while the time reward is added either way.
            GameplayData.Coins += GameplayData.events.boss.BossCoinsReward;
        }

        addExtraTime(GameplayData.events.boss.BossTimeReward);
        EventManager.OnAddTime(GameplayData.events.boss.BossTimeReward);
    }

    private void updateBoss()
    {
        if (isBoss)
        {
            // Advancing the deadline by the frame time stops the checkpoint clock while a boss is
            // active.
            GameplayData.CheckpointTime += Time.deltaTime;
        }
    }


    //
    //TIMEOFDAY METHODS
    //

    private bool isFirstRaceOfDay(float timeOfNewDay)
    {
        return System.DateTime.Now.Ticks > timeOfNewDay; 
    }

    private void setTimeOfNewDay()
    {
        // Only the 3:00 time of day in dt0 is used.
        System.DateTime dt0 = new System.DateTime(1, 1, 1, 3, 0, 0, System.DateTimeKind.Local);
        System.DateTime dt1 = System.DateTime.Now;
        // Both times are put on day 1/1/1 to compare time of day alone. At 01:30 the next reset is
        // 03:00 today, and at 10:00 it is 03:00 tomorrow.
        System.DateTime tt;

        //Si son altas las 3 de la madrugada, me habilitas la mañana/tarde anterior
        if (new System.DateTime(1, 1, 1, dt1.Hour, dt1.Minute, dt1.Second,  System.DateTimeKind.Local).CompareTo(dt0) < 0)
        {
            tt = new System.DateTime(dt1.Year, dt1.Month, dt1.Day, dt0.Hour, dt0.Minute, dt0.Second);
        }
        //Si no me habilitas la mañana/tarde de mañana
        else
        {
            System.DateTime nextDay = dt1.AddDays(1);
            tt = new System.DateTime(nextDay.Year, nextDay.Month, nextDay.Day, dt0.Hour, dt0.Minute, dt0.Second);
        }

        // Saved and flushed at once, so Start on the next launch compares against this time.
        Database.SaveTimeOfNewDay(tt.Ticks);
        Database.SaveToDisk ();
    }
}
