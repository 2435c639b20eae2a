/*
 * Acts as a global publish/subscribe hub: any code can subscribe to the static events on
 * EventManager, and any code can raise them through the matching On... method, so senders and
 * receivers never hold references to one another. Each raising method first checks whether the
 * event has any subscribers. Only then does it build the argument object and invoke the handlers
 * synchronously, always with a null sender. A few methods follow a request/reply pattern: they
 * return the argument object after the handlers have run, so the caller can read what the handlers
 * stored on it, or get null when nobody listens. FocusPlayerEventArgs is the one payload type
 * declared alongside the hub.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

#region EventArgsDeclaration
/// <summary>
/// Payload for FocusPlayer. It holds one player index that is fixed at construction and exposed
/// only through a getter, so no handler can change the value that later handlers in the same
/// invocation receive.
/// </summary>
public class FocusPlayerEventArgs : EventArgs {
	
	private int focusedPlayer;

	/// <summary>
	/// There is no range check. Any int, including a negative one, is stored as given, so the
	/// meaning of the index depends entirely on the code that raises and handles FocusPlayer.
	/// </summary>
	public FocusPlayerEventArgs(int player) {
		this.focusedPlayer = player;
	}

	public int FocusedPlayer {
		get{
			return this.focusedPlayer;
		}
	}
}
#endregion

/// <summary>
/// Every member is static and nothing depends on an instance. Because the events are static, the
/// hub keeps a reference to each subscribed handler and keeps calling it until it is removed with
/// -=, even after its component's scene object is gone, so components must unsubscribe when they
/// are disabled or destroyed.
/// </summary>
public sealed class EventManager {
	
	#region Events

    /// <summary>
    /// Events typed with plain EventArgs carry no data and are always raised with the shared
    /// EventArgs.Empty. The sender is null on every event, so handlers must not rely on either the
    /// sender or the args for these.
    /// </summary>
    public static event EventHandler<EventArgs> ClickToPlay;
    /// <summary>
    /// InitBoss uses GameplayEventArgs, which OnInitBoss fills with four int distance bounds and a
    /// float duration.
    /// </summary>
    public static event EventHandler<GameplayEventArgs> InitBoss;
    public static event EventHandler<EventArgs> NearBeginBoss;
    public static event EventHandler<EventArgs> BeginBoss;
    public static event EventHandler<EventArgs> PrepareBoss;
    public static event EventHandler<EndBossEventArgs> EndBoss;
    public static event EventHandler<EventArgs> BossReady;
    public static event EventHandler<EventArgs> CheckpointCrossing;
    public static event EventHandler<EventArgs> EnableImmune;
	public static event EventHandler<EventArgs> DisableImmune;	
	public static event EventHandler<EventArgs> EnableTurbo;
	public static event EventHandler<EventArgs> DisableTurbo;
	/// <summary>
	/// DestroyTurbo and TakeTurbo share TakeTurboEventArgs, so a handler written for one compiles
	/// when attached to the other. Only the event it was added to tells the two cases apart.
	/// </summary>
	public static event EventHandler<TakeTurboEventArgs> DestroyTurbo;
	public static event EventHandler<TakeTurboEventArgs> TakeTurbo;
	public static event EventHandler<TakeCoinEventArgs> TakeCoin;
	public static event EventHandler<TakeReductiveEventArgs> TakeReductive;				// REDUCTIVE
	public static event EventHandler<ConvertReductiveEventArgs> ConvertReductive;			// REDUCTIVE
	public static event EventHandler<EventArgs> PlayerFall;
	public static event EventHandler<EventArgs> EnableSlipSteam;
	public static event EventHandler<EventArgs> AddSlipSteam;
	public static event EventHandler<EventArgs> DisableSlipSteam;
	public static event EventHandler<EventArgs> EnableGoodReductive;
	public static event EventHandler<EventArgs> DisableGoodReductive;
	public static event EventHandler<EventArgs> EnableEvilReductive;
	public static event EventHandler<EventArgs> DisableEvilReductive;
	public static event EventHandler<AddComboEventArgs> AddCombo;
	public static event EventHandler<PlayerHitEventArgs> PlayerHit;
	public static event EventHandler<EventArgs> PlayerHitEnded;
	public static event EventHandler<OpponentHitEventArgs> OpponentHit;
	public static event EventHandler<OpponentExplosionEventArgs> OpponentExplosion;
	public static event EventHandler<EventArgs> EndScoreCounting;
	public static event EventHandler<AddExplosionMetersEventArgs> AddExplosionMeters;
	public static event EventHandler<AddComboMetersEventArgs> AddComboMeters;
	public static event EventHandler<AddTurboMetersEventArgs> AddTurboMeters;
	public static event EventHandler<AddTimeEventArgs> AddTime;
	public static event EventHandler<GetItemSlipSteamEventArgs> GetItemSlipSteam;
	public static event EventHandler<OpponentShotEventArgs> OpponentShot;
	public static event EventHandler<ShotHitPlayerEventArgs> ShotHitPlayer;
	public static event EventHandler<EventArgs> JumpRamp;
	public static event EventHandler<EventArgs> CameraShake;
	public static event EventHandler<EventArgs> RampStart;
	public static event EventHandler<EventArgs> RampEnd;
	public static event EventHandler<EventArgs> JumpStart;
	public static event EventHandler<EventArgs> JumpEnd;
	public static event EventHandler<UpdatedXpEventArgs> UpdatedXp;
	public static event EventHandler<UpdatedXpLevelEventArgs> UpdatedXpLevel;
	public static event EventHandler<EventArgs> InvictusScore;
	public static event EventHandler<EventArgs> StartTutorial;
	public static event EventHandler<EventArgs> EndTutorial;
	public static event EventHandler<TutorialCowntDownEventArgs> TutorialCowntDown;
	public static event EventHandler<StartTutorialStepEventArgs> StartTutorialStep;
	public static event EventHandler<StartTutorialStateEventArgs> StartTutorialState;
	public static event EventHandler<PlayerChangeLaneEventArgs> PlayerChangeLane;
	public static event EventHandler<OpponentRandomChangeLaneEventArgs> OpponentRandomChangeLane;
	/// <summary>
	/// NextLane, AskForRaceXP, AskForFreeObj, SpawnFreeObj and AskForFreeBlock are queries as well
	/// as notifications. Their raising methods hand the argument object back to the caller after
	/// every handler has run.
	/// </summary>
	public static event EventHandler<NextLaneEventArgs> NextLane;	
	public static event EventHandler<LoadingEventArgs> Loading;					// NEW SCENE LOADING
	public static event EventHandler<EventArgs> LoadingEnded;					// NEW SCENE LOADING ENDED
	public static event EventHandler<StartGameEventArgs> StartGame;
	public static event EventHandler<StartRaceEventArgs> StartRace;
	public static event EventHandler<EventArgs> EndRace;
	public static event EventHandler<RaceDeadEventArgs> RaceDead;
	public static event EventHandler<EventArgs> DeadEnd;
	public static event EventHandler<EventArgs> RaceTimeOut;
	public static event EventHandler<EventArgs> AbortRaceTimeOut;
	public static event EventHandler<SaveMeEventArgs> SaveMe;
	public static event EventHandler<PauseEventArgs> Pause;
	public static event EventHandler<EventArgs> Resume;
	public static event EventHandler<EventArgs> UnSuspend;
	public static event EventHandler<EventArgs> SwitchSound;
	public static event EventHandler<EventArgs> UpdateUIHighscore;
	public static event EventHandler<EventArgs> PauseSaveMeTimer;
	public static event EventHandler<EventArgs> InitGameCenter;
	public static event EventHandler<EventArgs> PauseAudioListener;
	public static event EventHandler<EventArgs> UnpauseAudioListener;
	public static event EventHandler<EventArgs> RevMobFailed;
	public static event EventHandler<EventArgs> DoubleScoreCoins;
	public static event EventHandler<InitializeSpawnEventArgs> InitializeSpawn;
	public static event EventHandler<InitializeXPLevelsEventArgs> InitializeXPLevels;
	public static event EventHandler<InitializeOpponentEventArgs> InitializeOpponent;
	public static event EventHandler<AskForRaceXPEventArgs> AskForRaceXP;
	public static event EventHandler<PlayerInputKeyEventArgs> PlayerInputKey;			// Key Pressed
	public static event EventHandler<FocusPlayerEventArgs> FocusPlayer;
	public static event EventHandler<SelectToPlayEventArgs> SelectToPlay;
	public static event EventHandler<SelectionInputKeyEventArgs> SelectionInputKey;		// Key Pressed
	public static event EventHandler<AskForFreeObjEventArgs> AskForFreeObj;
	public static event EventHandler<SpawnFreeObjEventArgs> SpawnFreeObj;
	public static event EventHandler<SpawnCheckpointEventArgs> SpawnCheckpoint;
	public static event EventHandler<SpawnOpponentEventArgs> SpawnOpponent;
	public static event EventHandler<SpawnBossEventArgs> SpawnBoss;
	public static event EventHandler<EventArgs> SpawnItem;
	public static event EventHandler<ReleaseObjEventArgs> ReleaseObj;
	public static event EventHandler<SpawnReductiveEventArgs> SpawnReductive;				// REDUCTIVE
	public static event EventHandler<AskForFreeBlockEventArgs> AskForFreeBlock;
	public static event EventHandler<PlaceBlockEventArgs> PlaceBlock;
	public static event EventHandler<ReleaseBlockEventArgs> ReleaseBlock;
	public static event EventHandler<EventArgs> ChangeTheme;
	public static event EventHandler<UnlockPlayerEventArgs> UnlockPlayer;
	public static event EventHandler<EventArgs> UnlockAll;
	public static event EventHandler<EventArgs> NoAds;
	public static event EventHandler<EventArgs> RefundUnlockAll;
	public static event EventHandler<EventArgs> RefundNoAds;
	public static event EventHandler<BuyPlayerWithCoinsEventArgs> BuyPlayerWithCoins;
	public static event EventHandler<EventArgs> SaveCoins;
	/// <summary>
	/// The four upgrade events share UpgradeEventArgs, which carries only the player index. The
	/// stat being upgraded is known solely from which event fired.
	/// </summary>
	public static event EventHandler<UpgradeEventArgs> UpgradeSpeed;
	public static event EventHandler<UpgradeEventArgs> UpgradeTurbo;
	public static event EventHandler<UpgradeEventArgs> UpgradeCombo;
	public static event EventHandler<UpgradeEventArgs> UpgradeHit;

	#endregion
	
	#region Event Raising Methods

    /// <summary>
    /// This is the raising pattern used throughout. The null test skips the call when nobody has
    /// subscribed, because invoking a null delegate would throw NullReferenceException. Handlers
    /// run synchronously on the caller's thread, in the order they were added. If one throws, the
    /// rest are skipped and the exception propagates to the caller.
    /// </summary>
    public static void OnClickToPlay()
    {
        if (ClickToPlay != null) ClickToPlay(null, EventArgs.Empty);
    }

    public static void OnInitBoss(int bossDistToNearMin, int bossDistToNearMax, int bossDistToEventMin, int bossDistToEventMax, float bossDuration)
    {
        // The args object is created only inside the null check, so nothing is allocated when no
        // one listens. The four int distances are the same type and are passed positionally, so
        // swapping two of them at a call site compiles but changes the boss timing.
        if (InitBoss != null) InitBoss(null, new GameplayEventArgs(bossDistToNearMin, bossDistToNearMax, bossDistToEventMin, bossDistToEventMax, bossDuration));
    }

    public static void OnNearBeginBoss()
    {
        if (NearBeginBoss != null) NearBeginBoss(null, EventArgs.Empty);
    }

    public static void OnBeginBoss()
    {
        if (BeginBoss != null) BeginBoss(null, EventArgs.Empty);
    }

    public static void OnPrepareBoss()
    {
        if (PrepareBoss != null) PrepareBoss(null, EventArgs.Empty);
    }

    /// <summary>
    /// success and endingDuration are forwarded unchanged. The method returns nothing, so the
    /// caller cannot tell whether any handler reacted.
    /// </summary>
    public static void OnEndBoss(bool success, float endingDuration)
    {
        if (EndBoss != null) EndBoss(null, new EndBossEventArgs(success, endingDuration));
    }

    public static void OnBossReady()
    {
        if (BossReady != null) BossReady(null, EventArgs.Empty);
    }

	public static void OnCheckpointCrossing() {		// In this Method there is no need for EventArgs
		
		if(CheckpointCrossing != null) {
			CheckpointCrossing(null, EventArgs.Empty);
		}
	}
	
	public static void OnEnableImmune() {
		
		if(EnableImmune != null) {
			EnableImmune(null, EventArgs.Empty);
		}
	}
	
	public static void OnDisableImmune() {
		
		if(DisableImmune != null) {
			DisableImmune(null, EventArgs.Empty);
		}
	}

	public static void OnEnableTurbo () {

		if(EnableTurbo != null) {
			EnableTurbo(null, EventArgs.Empty);
		}
	}

	public static void OnDisableTurbo () {

		if(DisableTurbo != null) {
			DisableTurbo(null, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Raises DestroyTurbo with the same args type that OnTakeTurbo uses. Calling the wrong one of
	/// the two still compiles but reaches the other set of handlers.
	/// </summary>
	public static void OnDestroyTurbo (GameObject turboObj) {
		
		if(DestroyTurbo != null) {
			DestroyTurbo(null, new TakeTurboEventArgs(turboObj));
		}
	}
	
	public static void OnTakeTurbo (GameObject turboObj) {
		
		if(TakeTurbo != null) {
			TakeTurbo(null, new TakeTurboEventArgs(turboObj));
		}
	}
	
	/// <summary>
	/// Every handler receives the same GameObject reference. Any change one handler makes to that
	/// object is visible to the handlers that run after it.
	/// </summary>
	public static void OnTakeCoin (GameObject coinObj) {
		
		if(TakeCoin != null) {
			TakeCoin(null, new TakeCoinEventArgs(coinObj));
		}
	}
	
	public static void OnTakeReductive(int itemId, bool good) {
		
		if(TakeReductive != null) {
			TakeReductive(null, new TakeReductiveEventArgs(itemId, good));
		}
	}

	/// <summary>
	/// Unlike OnTakeReductive, this method also passes a Transform. itemId and good are forwarded
	/// as given, with no check that they match an existing item.
	/// </summary>
	public static void OnConvertReductive(int itemId, bool good, Transform myTransform) {
		
		if(ConvertReductive != null) {
			ConvertReductive(null, new ConvertReductiveEventArgs(itemId, good, myTransform));
		}
	}

	public static void OnPlayerFall() {
		
		if(PlayerFall != null) {
			PlayerFall(null, EventArgs.Empty);
		}
	}

	public static void OnEnableSlipSteam() {
		
		if(EnableSlipSteam != null) {
			EnableSlipSteam(null, EventArgs.Empty);
		}
	}

	public static void OnAddSlipSteam() {
		
		if(AddSlipSteam != null) {
			AddSlipSteam(null, EventArgs.Empty);
		}
	}

	public static void OnDisableSlipSteam() {
		
		if(DisableSlipSteam != null) {
			DisableSlipSteam(null, EventArgs.Empty);
		}
	}

	public static void OnEnableGoodReductive () {

		if(EnableGoodReductive != null) {
			EnableGoodReductive(null, EventArgs.Empty);
		}
	}

	public static void OnDisableGoodReductive () {

		if(DisableGoodReductive != null) {
			DisableGoodReductive(null, EventArgs.Empty);
		}
	}

	public static void OnEnableEvilReductive () {

		if(EnableEvilReductive != null) {
			EnableEvilReductive(null, EventArgs.Empty);
		}
	}

	public static void OnDisableEvilReductive () {

		if(DisableEvilReductive != null) {
			DisableEvilReductive(null, EventArgs.Empty);
		}
	}
	
	/// <summary>
	/// amount defaults to 1, so OnAddCombo() counts a single combo. Passing 0 or a negative value
	/// still raises the event, because nothing here checks the range.
	/// </summary>
	public static void OnAddCombo(int amount = 1) {
		
		if(AddCombo != null) {
			AddCombo(null, new AddComboEventArgs(amount));
		}
	}

	/// <summary>
	/// frontHit and leftHit are independent flags, so any of the four true/false combinations can
	/// reach handlers. The contact point and the Transform are forwarded unchanged.
	/// </summary>
	public static void OnPlayerHit (bool frontHit, bool leftHit, Vector3 contactPoint, Transform myTransform) {

		if(PlayerHit != null) {
			PlayerHit(null, new PlayerHitEventArgs(frontHit, leftHit, contactPoint, myTransform));
		}
	}

	public static void OnPlayerHitEnded () {
		
		if(PlayerHitEnded != null) {
			PlayerHitEnded(null, EventArgs.Empty);
		}
	}
	
	public static void OnOpponentHit (bool backHit, Vector3 contactPoint, Transform myTransform) {
		
		if(OpponentHit != null) {
			OpponentHit(null, new OpponentHitEventArgs(backHit, contactPoint, myTransform));
		}
	}
	
	/// <summary>
	/// isBoss defaults to false, so an ordinary opponent can call with two arguments and only a
	/// boss explosion needs the third.
	/// </summary>
	public static void OnOpponentExplosion(Transform myTransform, bool otherIsPlayer, bool isBoss = false) {
		
		if(OpponentExplosion != null) {
			OpponentExplosion(null, new OpponentExplosionEventArgs(myTransform, otherIsPlayer, isBoss));
		}
	}

	public static void OnPlayerChangeLane(Lane newLane) {
		
		if (PlayerChangeLane != null) {
			PlayerChangeLane(null, new PlayerChangeLaneEventArgs(newLane));
		}
	}

	public static void OnOpponentRandomChangeLane(Lane newLane) {
		
		if (OpponentRandomChangeLane != null) {
			OpponentRandomChangeLane(null, new OpponentRandomChangeLaneEventArgs(newLane));
		}
	}
	
	/// <summary>
	/// Returns the NextLaneEventArgs instance that every handler received, so a handler can leave a
	/// result on it for the caller. With no subscribers it returns null rather than an empty
	/// object, so callers must test for null before reading it. With several handlers attached they
	/// all share this one object, and whatever is written to it last is what the caller sees.
	/// </summary>
	public static NextLaneEventArgs OnNextLane(Lane currentLane, InputAction action) {
		
		if(NextLane != null) {
			NextLaneEventArgs e= new NextLaneEventArgs(currentLane, action);
			NextLane(null, e);
			return e;
		}
		return null;
	}

	/// <summary>
	/// Forwards 27 settings positionally to StartGameEventArgs in declaration order. Many
	/// neighbouring parameters share a type; for example, accelPlayerFw, accelPlayerBw,
	/// accelOpponentFw and accelOpponentBw are all float. Any added, removed or reordered parameter
	/// must be mirrored in the constructor call, or values shift silently without a compile error.
	/// </summary>
	public static void OnStartGame(List<float> checkpointTimes, float speedTraffic, float speedSlowTraffic, float immuneDuration, 
	                               int turbosToEnable, ThemeId themeIni, float themeChangeTimeMin, float themeChangeTimeMax,
	                               float accelPlayerFw, float accelPlayerBw, float accelOpponentFw, float accelOpponentBw,
	                               float superAccelOpponentFw, int metersFactor, int addMetersTurbo, float addTimeSaveMe, 
	                               float addTimeCombos, int numCombosAddTime, int addMetersExplosion, int addMetersCombo,
	                               GameDirection gameDirection, GameStaticType gameStaticType, GameCategory playersCategory, GameShots gameShots, 
	                               float distSlipsteam, int maxCombos, GameplayEventsData gameplayEventsData) {
		
		if(StartGame != null) {
			StartGame(null, new StartGameEventArgs(checkpointTimes, speedTraffic, speedSlowTraffic, immuneDuration, 
			                                       turbosToEnable, themeIni, themeChangeTimeMin, themeChangeTimeMax,
			                                       accelPlayerFw, accelPlayerBw, accelOpponentFw, accelOpponentBw,
			                                       superAccelOpponentFw, metersFactor, addMetersTurbo, addTimeSaveMe, 
			                                       addTimeCombos, numCombosAddTime, addMetersExplosion, addMetersCombo,
			                                       gameDirection, gameStaticType, playersCategory, gameShots, 
			                                       distSlipsteam, maxCombos, gameplayEventsData));
		}
	}
	
	/// <summary>
	/// Uses the same positional forwarding as OnStartGame, with ten values. The speed, increment
	/// and duration floats sit side by side, so their order must match StartRaceEventArgs exactly.
	/// </summary>
	public static void OnStartRace(Player player, int playerInd, float speedPlayer,float speedPlayerMax, 
	                               float turboSpeedInc, float turboDuration, float comboSpeedInc, float comboDuration,
	                               float hitSpeedDec, float hitDuration){
		
		if(StartRace != null) {
			StartRace(null, new StartRaceEventArgs(player, playerInd, speedPlayer, speedPlayerMax, turboSpeedInc, turboDuration,
			                                       comboSpeedInc, comboDuration, hitSpeedDec, hitDuration));
		}
		
	}
	
	public static void OnEndRace() {
		
		if (EndRace != null) {
			EndRace(null, EventArgs.Empty);
		}
	}
	
	/// <summary>
	/// deadCounter is passed through untouched and the event fires once per call. A handler that
	/// shows a countdown only sees new values when the caller raises this again.
	/// </summary>
	public static void OnRaceDead (float deadCounter) {
		
		if(RaceDead != null) {
			RaceDead(null, new RaceDeadEventArgs(deadCounter));
		}
	}
	
	public static void OnDeadEnd () {
		
		if(DeadEnd != null) {
			DeadEnd(null, EventArgs.Empty);
		}
	}
	
	public static void OnRaceTimeOut () {
		
		if(RaceTimeOut != null) {
			RaceTimeOut(null, EventArgs.Empty);
		}
	}
	
	public static void OnAbortRaceTimeOut () {
		
		if(AbortRaceTimeOut != null) {
			AbortRaceTimeOut(null, EventArgs.Empty);
		}		
	}
	
	/// <summary>
	/// boss defaults to false. One SaveMe event serves both the boss and non-boss cases, and
	/// handlers read the flag to tell them apart.
	/// </summary>
	public static void OnSaveMe (bool boss = false){
		
		if(SaveMe != null) {
			SaveMe(null, new SaveMeEventArgs(boss));
		}

	}

	/// <summary>
	/// smoothPause defaults to false, so OnPause() requests the ordinary pause. Resume carries no
	/// args, so it cannot say which kind of pause it ends.
	/// </summary>
	public static void OnPause (bool smoothPause = false) {

		if(Pause != null) {
			Pause(null, new PauseEventArgs(smoothPause));
		}
	}

    public static void OnResume()
    {
        if (Resume != null) Resume(null, EventArgs.Empty);
    }

	public static void OnUnSuspend () {

		if(UnSuspend != null) {
			UnSuspend(null, EventArgs.Empty);
		}
	}

	public static void OnStartTutorial (){
		
		if(StartTutorial != null) {
			StartTutorial(null, EventArgs.Empty);
		}
		
	}
	
	public static void OnEndTutorial () {
		
		if(EndTutorial != null) {
			EndTutorial(null, EventArgs.Empty);
		}
		
	}

	/// <summary>
	/// The float is forwarded without clamping, so zero or negative values reach handlers exactly
	/// as the caller computed them.
	/// </summary>
	public static void OnTutorialCowntDown(float cowntDown) {
		
		if(TutorialCowntDown != null) {
			TutorialCowntDown(null, new TutorialCowntDownEventArgs(cowntDown));
		}
		
	}
	
	/// <summary>
	/// Steps and states are raised through separate methods. Nothing here ties a state to the step
	/// it belongs to, so the caller controls the order in which handlers see them.
	/// </summary>
	public static void OnStartTutorialStep(Tutorial.TutorialStep step) {
		
		if(StartTutorialStep != null) {
			StartTutorialStep(null, new StartTutorialStepEventArgs(step));
		}
		
	}

	public static void OnStartTutorialState(Tutorial.TutorialState state) {
		
		if(StartTutorialState != null) {
			StartTutorialState(null, new StartTutorialStateEventArgs(state));
		}
		
	}

	/// <summary>
	/// progress is not clamped to any range. LoadingEnded is a separate event, so the caller must
	/// raise it explicitly; reaching any particular progress value does not raise it.
	/// </summary>
	public static void OnLoading(float progress) {

		if(Loading != null) {
			Loading(null, new LoadingEventArgs(progress));
		}
	}

	public static void OnLoadingEnded() {

		if(LoadingEnded != null) {
			LoadingEnded(null, EventArgs.Empty);
		}
	}

	public static void OnSwitchSound () {
		
		if(SwitchSound != null) {
			SwitchSound(null, EventArgs.Empty);
		}
	}
	
	public static void OnEndScoreCounting () {
		
		if(EndScoreCounting != null) {
			EndScoreCounting(null, EventArgs.Empty);
		}
	}
	
	/// <summary>
	/// The explosion, combo and turbo meter methods each wrap a single float in their own args
	/// type. This keeps the three scoring sources on separate events that handlers subscribe to
	/// individually.
	/// </summary>
	public static void OnAddExplosionMeters (float addScore) {
		
		if(AddExplosionMeters != null) {
			AddExplosionMeters(null, new AddExplosionMetersEventArgs(addScore));
		}
	}
	
	public static void OnAddComboMeters (float addScore) {
		
		if(AddComboMeters != null) {
			AddComboMeters(null, new AddComboMetersEventArgs(addScore));
		}
	}
	
	public static void OnAddTurboMeters (float addScore) {
		
		if(AddTurboMeters != null) {
			AddTurboMeters(null, new AddTurboMetersEventArgs(addScore));
		}
	}
	
	/// <summary>
	/// addTime is forwarded as given. A negative value is not rejected here, so it reaches handlers
	/// just like a positive one.
	/// </summary>
	public static void OnAddTime (float addTime) {
		
		if(AddTime != null) {
			AddTime(null, new AddTimeEventArgs(addTime));
		}
	}
	
	/// <summary>
	/// enemyID is forwarded without any check that it refers to an opponent that still exists.
	/// </summary>
	public static void OnGetItemSlipSteam (int enemyID) {
		
		if(GetItemSlipSteam != null) {
			GetItemSlipSteam(null, new GetItemSlipSteamEventArgs(enemyID));
		}
	}

	public static void OnJumpRamp () {
		
		if(JumpRamp != null) {
			JumpRamp(null, EventArgs.Empty);
		}
	}

	public static void OnCameraShake() {
		
		if(CameraShake != null) {
			CameraShake(null, EventArgs.Empty);
		}
	}
	
	public static void OnRampStart () {
		
		if(RampStart != null) {
			RampStart(null, EventArgs.Empty);
		}
	}
	
	public static void OnRampEnd () {
		
		if(RampEnd != null) {
			RampEnd(null, EventArgs.Empty);
		}
	}

	public static void OnJumpStart () {
		
		if(JumpStart != null) {
			JumpStart(null, EventArgs.Empty);
		}
	}
	
	public static void OnJumpEnd () {
		
		if(JumpEnd != null) {
			JumpEnd(null, EventArgs.Empty);
		}
	}
	
	public static void OnUpdateUIHighscore () {
		
		if(UpdateUIHighscore != null) {
			UpdateUIHighscore(null, EventArgs.Empty);
		}
	}
	
	public static void OnPauseSaveMeTimer () {
		
		if(PauseSaveMeTimer != null) {
			PauseSaveMeTimer(null, EventArgs.Empty);
		}
	}

	public static void OnInitGameCenter () {
		
		if(InitGameCenter != null) {
			InitGameCenter(null, EventArgs.Empty);
		}
	}

	public static void OnPauseAudioListener () {
		
		if(PauseAudioListener != null) {
			PauseAudioListener(null, EventArgs.Empty);
		}
	}

	public static void OnUnpauseAudioListener () {
		
		if(UnpauseAudioListener != null) {
			UnpauseAudioListener(null, EventArgs.Empty);
		}
	}

	/// <summary>
	/// A null Transform still raises the event, because only the subscriber list is tested, never
	/// the arguments. The same holds for every raising method here.
	/// </summary>
	public static void OnOpponentShot (Transform particleParent) {
		
		if(OpponentShot != null) {
			OpponentShot(null, new OpponentShotEventArgs(particleParent));
		}
	}

	public static void OnShotHitPlayer (GameObject shotGO) {
		
		if(ShotHitPlayer != null) {
			ShotHitPlayer(null, new ShotHitPlayerEventArgs(shotGO));
		}
	}

	public static void OnRevMobFailed () {
		
		if(RevMobFailed != null) {
			RevMobFailed(null, EventArgs.Empty);
		}
	}

	public static void OnDoubleScoreCoins () {
		
		if(DoubleScoreCoins != null) {
			DoubleScoreCoins(null, EventArgs.Empty);
		}
	}

	public static void OnInitializeSpawn(List<SpawnObj> spawnList) {
		
		if(InitializeSpawn != null) {
			InitializeSpawn(null, new InitializeSpawnEventArgs(spawnList));
		}
	}

	public static void OnInitializeXPLevels(List<XPLevel> levelList) {
		
		if(InitializeXPLevels != null) {
			InitializeXPLevels(null, new InitializeXPLevelsEventArgs(levelList));
		}
	}

	/// <summary>
	/// The min/max pairs are passed as separate values. Nothing here checks that timeMin is at most
	/// timeMax or that distMin is at most distMax.
	/// </summary>
	public static void OnInitializeOpponent (float timeMin, float timeMax, int odds, float distMin, float distMax) {

		if(InitializeOpponent != null) {
			InitializeOpponent(null, new InitializeOpponentEventArgs(timeMin, timeMax, odds, distMin, distMax));
		}
	}

	/// <summary>
	/// A query with no input. A fresh AskForRaceXPEventArgs passes through the handlers and comes
	/// back to the caller, or the caller gets null when no handler is attached.
	/// </summary>
	public static AskForRaceXPEventArgs OnAskForRaceXP() {
		
		if(AskForRaceXP != null) {
			AskForRaceXPEventArgs e = new AskForRaceXPEventArgs();
			AskForRaceXP(null, e);
			return e;
		}
		return null;
	}
	
	/// <summary>
	/// The two flags are independent, so reachedNextLevel and reachedMaxLevel can both be true at
	/// once. Sending both XP values lets handlers work out the gain; for example, prevXP 120 and
	/// currentXP 150 give 30.
	/// </summary>
	public static void OnUpdatedXP(float prevXP, float currentXP, bool reachedNextLevel, bool reachedMaxLevel) {
		
		if(UpdatedXp != null) {
			UpdatedXp(null, new UpdatedXpEventArgs(prevXP, currentXP, reachedNextLevel, reachedMaxLevel));
		}
	}
	
	/// <summary>
	/// The completed level number and its reward are sent together in one args object, so handlers
	/// never have to match them up across separate events.
	/// </summary>
	public static void OnUpdatedXpLevel(int levelDone, XPLevel.Reward rewardDone) {
		
		if(UpdatedXpLevel != null) {
			UpdatedXpLevel(null, new UpdatedXpLevelEventArgs(levelDone, rewardDone));
		}
	}

	public static void OnInvictusScore () {
		
		if(InvictusScore != null) {
			InvictusScore(null, EventArgs.Empty);
		}
	}

	public static void OnPlayerInputKey (InputAction action) {
		
		if(PlayerInputKey != null) {
			PlayerInputKey(null, new PlayerInputKeyEventArgs(action));
		}
	}

	/// <summary>
	/// Builds the FocusPlayerEventArgs declared above. The index passes through unchanged, so
	/// whatever numbering the caller uses is exactly what handlers read from FocusedPlayer.
	/// </summary>
	public static void OnFocusPlayer (int player) {
		
		if(FocusPlayer != null) {
			FocusPlayer(null, new FocusPlayerEventArgs(player));
		}
	}

	public static void OnSelectToPlay (int player, float waitTime) {
		
		if(SelectToPlay != null) {
			SelectToPlay(null, new SelectToPlayEventArgs(player, waitTime));
		}
	}

	public static void OnSelectionInputKey (InputAction action) {
		
		if(SelectionInputKey != null) {
			SelectionInputKey(null, new SelectionInputKeyEventArgs(action));
		}
	}
	
	/// <summary>
	/// Returns the args object after the handlers have run, so a handler can attach the object it
	/// supplies. A null return means no handler is subscribed at all, which is a different case
	/// from handlers that ran but supplied nothing.
	/// </summary>
	public static AskForFreeObjEventArgs OnAskForFreeObj(PoolObjType type) {
		
		if(AskForFreeObj != null) {
			AskForFreeObjEventArgs e = new AskForFreeObjEventArgs(type);
			AskForFreeObj(null, e);
			return e;
		}
		return null;
	}
	
	/// <summary>
	/// Uses the same request/reply shape as OnAskForFreeObj, wrapping the given PoolObj. The caller
	/// gets the shared args back, or null with no subscribers.
	/// </summary>
	public static SpawnFreeObjEventArgs OnSpawnFreeObj(PoolObj pobj) {
		
		if(SpawnFreeObj != null) {
			SpawnFreeObjEventArgs e = new SpawnFreeObjEventArgs(pobj);
			SpawnFreeObj(null, e);
			return e;
		}
		return null;
	}

	public static void OnSpawnCheckpoint(float pos) {

		if(SpawnCheckpoint != null) {
			SpawnCheckpoint(null, new SpawnCheckpointEventArgs(pos));
		}
	}

	public static void OnSpawnOpponent(Lane lane) {

		if(SpawnOpponent != null) {
			SpawnOpponent(null, new SpawnOpponentEventArgs(lane));
		}
	}

	public static void OnSpawnBoss(Lane lane, Boss boss) {

		if(SpawnBoss != null) {
			SpawnBoss(null, new SpawnBossEventArgs(lane, boss));
		}
	}

	public static void OnSpawnReductive(PoolObj obj, Lane lane) {
		
		if(SpawnReductive != null) {
			SpawnReductive(null, new SpawnReductiveEventArgs(obj, lane));
		}
	}

	public static void OnSpawnItem() {
		
		if(SpawnItem != null) {
			SpawnItem(null, EventArgs.Empty);
		}
	}
	
	/// <summary>
	/// A notification only. Unlike OnSpawnFreeObj, it returns nothing to the caller.
	/// </summary>
	public static void OnReleaseObj(PoolObj pobj) {
		
		if(ReleaseObj != null) {
			ReleaseObj(null, new ReleaseObjEventArgs(pobj));
		}
	}

	/// <summary>
	/// A query keyed by theme and track id. It returns the args the handlers saw, or null when
	/// nothing is subscribed.
	/// </summary>
	public static AskForFreeBlockEventArgs OnAskForFreeBlock(ThemeId themeID, int trackId) {
		
		if(AskForFreeBlock != null) {
			AskForFreeBlockEventArgs e = new AskForFreeBlockEventArgs(themeID, trackId);
			AskForFreeBlock(null, e);
			return e;
		}
		return null;
	}
	
	/// <summary>
	/// Placing and releasing a block are separate events with separate args types. A handler must
	/// subscribe to both to follow a block through its whole lifetime.
	/// </summary>
	public static void OnPlaceBlock(Block block) {
		
		if(PlaceBlock != null) {
			PlaceBlock(null, new PlaceBlockEventArgs(block));
		}
	}
	
	public static void OnReleaseBlock(Block block) {
		
		if(ReleaseBlock != null) {
			ReleaseBlock(null, new ReleaseBlockEventArgs(block));
		}
	}

	public static void OnChangeTheme() {
		
		if(ChangeTheme != null) {
			ChangeTheme(null, EventArgs.Empty);
		}
	}

	/// <summary>
	/// nPlayer is forwarded as given. OnUnlockAll and OnBuyPlayerWithCoins raise other events, so a
	/// handler of this one does not hear about those unlocks.
	/// </summary>
	public static void OnUnlockPlayer(int nPlayer) {
		
		if(UnlockPlayer != null) {
			UnlockPlayer(null, new UnlockPlayerEventArgs(nPlayer));
		}
	}

	public static void OnUnlockAll() {
		
		if(UnlockAll != null) {
			UnlockAll(null, EventArgs.Empty);
		}
	}

	public static void OnNoAds() {
		
		if(NoAds != null) {
			NoAds(null, EventArgs.Empty);
		}
	}

	/// <summary>
	/// The refund methods raise their own events, distinct from UnlockAll and NoAds. Handlers of
	/// the grant events are not notified when a grant is reversed.
	/// </summary>
	public static void OnRefundUnlockAll() {
		
		if(RefundUnlockAll != null) {
			RefundUnlockAll(null, EventArgs.Empty);
		}
	}

	public static void OnRefundNoAds() {
		
		if(RefundNoAds != null) {
			RefundNoAds(null, EventArgs.Empty);
		}
	}

	public static void OnBuyPlayerWithCoins(int nplayer) {
		
		if(BuyPlayerWithCoins != null) {
			BuyPlayerWithCoins(null, new BuyPlayerWithCoinsEventArgs(nplayer));
		}
	}

	public static void OnSaveCoins() {
		
		if(SaveCoins != null) {
			SaveCoins(null, EventArgs.Empty);
		}
	}

	/// <summary>
	/// This and the next three methods differ only in which event they raise. Each one wraps
	/// focusedPlayer in a new UpgradeEventArgs.
	/// </summary>
	public static void OnUpgradeSpeed(int focusedPlayer) {
		
		if(UpgradeSpeed != null) {
			UpgradeSpeed(null, new UpgradeEventArgs(focusedPlayer));
		}
	}

	public static void OnUpgradeTurbo(int focusedPlayer) {
		
		if(UpgradeTurbo != null) {
			UpgradeTurbo(null, new UpgradeEventArgs(focusedPlayer));
		}
	}

	public static void OnUpgradeCombo(int focusedPlayer) {
		
		if(UpgradeCombo != null) {
			UpgradeCombo(null, new UpgradeEventArgs(focusedPlayer));
		}
	}

	public static void OnUpgradeHit(int focusedPlayer) {
		
		if(UpgradeHit != null) {
			UpgradeHit(null, new UpgradeEventArgs(focusedPlayer));
		}
	}

	#endregion
}
