/*
 * Runs the race lifecycle for the player objects listed in CoreConfig.Instance.players. Start
 * reads each entry's Player component and hides every gameplay object. A selection event stores
 * the chosen index, and after the requested delay the player is shown, moved to its start
 * position, subscribed to the race events and announced with its upgraded stats. Loading
 * completion passes the config values on as the game-start event, and race end hides the selected
 * object again. selectedPlayer and lastRacePlayer are indices into that list, with -1 meaning
 * none.
 */
using UnityEngine;
using System;

public sealed class Core : MonoBehaviour
{
	/// <summary>
	/// Index of the chosen entry in CoreConfig.Instance.players; it stays -1 until the first
	/// SelectToPlay event, and isPlayerSelected tests for that value.
	/// </summary>
	private int selectedPlayer = -1;
	/// <summary>
	/// Index of the player whose handlers are subscribed to EventManager, kept so those handlers
	/// can be removed before another player is subscribed or when this object is destroyed.
	/// </summary>
	private int lastRacePlayer = -1;

	#region Uniy Callbacks
	private void Start()
	{
		Application.targetFrameRate = 60;

		// Seeds Unity's global random generator from the current tick count, cast to int, so
		// random sequences such as the promotion shuffle differ between launches.
		UnityEngine.Random.seed =  (int)DateTime.Now.Ticks;

		// Must run before any lookup through getSelectedPlayer or getLastRacePlayer, which return
		// the Player assigned here.
		initPlayers();

		// Every car stays hidden until a selection activates exactly one of them.
		disableAllGameplayPlayers();
	}

	/// <summary>
	/// The global subscriptions follow the enabled state, so a disabled Core ignores loading,
	/// selection and race-end events.
	/// </summary>
	private void OnEnable()
	{
		addListeners();
	}

	private void OnDisable()
	{
		removeListeners();
	}

	/// <summary>
	/// Player handlers are removed only here, not in OnDisable, so the last race player keeps
	/// getting race events while Core is disabled.
	/// </summary>
	private void OnDestroy()
	{
		if (lastRacePlayerExists())
		{
			removePlayerListeners(getLastRacePlayer());
		}
	}
	#endregion

	#region Private Methods
	private void addListeners()
	{
		EventManager.LoadingEnded += new EventHandler<EventArgs>(loadingEndedHandler);
		EventManager.SelectToPlay += new EventHandler<SelectToPlayEventArgs>(selectToPlayHandler);
		EventManager.EndRace += new EventHandler<EventArgs>(endRaceHandler);
	}

	/// <summary>
	/// Removing with a new delegate instance works because delegate removal matches on the target
	/// and method, not on the instance.
	/// </summary>
	private void removeListeners()
	{
		EventManager.LoadingEnded -= new EventHandler<EventArgs>(loadingEndedHandler);
		EventManager.SelectToPlay -= new EventHandler<SelectToPlayEventArgs>(selectToPlayHandler);
		EventManager.EndRace -= new EventHandler<EventArgs>(endRaceHandler);
	}
	
	private void initPlayers()
	{
		// Assigns each gameplay object's Player component to its entry's Player field, which the
		// two player getters later return by index.
		for (int i = 0; i < CoreConfig.Instance.players.Count; i++)
		{
			CoreConfig.PlayerData playerData = CoreConfig.Instance.players[i];
			playerData.Player = (playerData.playerGameplay.GetComponent<Player>());
		}
	}

	/// <summary>
	/// Forwards the tuning values as a single StartGame event; it does not depend on which player
	/// is selected.
	/// </summary>
	private void loadingEndedHandler(object sender, EventArgs e)
	{
		EventManager.OnStartGame(CoreConfig.Instance.checkpointTimes,
		                         CoreConfig.Instance.speedTraffic,
		                         CoreConfig.Instance.speedSlowTraffic,
		                         CoreConfig.Instance.immuneDuration,
		                         CoreConfig.Instance.turbosToEnable,
		                         CoreConfig.Instance.themeIni,
		                         CoreConfig.Instance.themeChangeTimeMin,
		                         CoreConfig.Instance.themeChangeTimeMax,
		                         CoreConfig.Instance.accelPlayerFw,
		                         CoreConfig.Instance.accelPlayerBw,
		                         CoreConfig.Instance.accelOpponentFw,
		                         CoreConfig.Instance.accelOpponentBw,
		                         CoreConfig.Instance.superAccelOpponentFw_GameDirectionBW,
		                         CoreConfig.Instance.metersFactor,
		                         CoreConfig.Instance.addMetersTurbo,
		                         CoreConfig.Instance.addTimeSaveMe,
		                         CoreConfig.Instance.addTimeCombos,
		                         CoreConfig.Instance.numCombosAddTime,
		                         CoreConfig.Instance.addMetersExplosion,
		                         CoreConfig.Instance.addMetersCombo,
		                         CoreConfig.Instance.gameDirection,
		                         CoreConfig.Instance.gameStaticType,
		                         CoreConfig.Instance.playersCategory,
		                         CoreConfig.Instance.gameShots,
		                         CoreConfig.Instance.distSlipsteam,
		                         CoreConfig.Instance.maxCombos,
		                         new GameplayEventsData(CoreConfig.Instance.boss));
	}

	/// <summary>
	/// Called by name through Invoke after the selection delay, and it does nothing if no player
	/// was selected. Subscribing the player before raising OnStartRace lets its StartRunningHandler
	/// receive this same StartRace event.
	/// </summary>
	private void onStartRace()
	{
		if (isPlayerSelected())
		{
			enableSelectedPlayer();

			updatePlayerListeners();

			// The position is reset before the start event, so handlers see the car at its initial
			// gameplay position.
			setPlayersIniPosRace();
			
			EventManager.OnStartRace(getSelectedPlayer(),
			                         selectedPlayer,
			                         CoreConfig.Instance.players[selectedPlayer].speed.SpeedPlayerUpgraded,
			                         CoreConfig.Instance.players[selectedPlayer].speed.SpeedPlayerMaxUpgraded,
			                         CoreConfig.Instance.players[selectedPlayer].turbo.TurboSpeedIncUpgraded,
			                         CoreConfig.Instance.players[selectedPlayer].turbo.TurboDurationUpgraded,
			                         CoreConfig.Instance.players[selectedPlayer].combo.ComboSpeedIncUpgraded,
			                         CoreConfig.Instance.players[selectedPlayer].combo.ComboDurationUpgraded,
			                         CoreConfig.Instance.players[selectedPlayer].hit.HitSpeedDecUpgraded,
			                         CoreConfig.Instance.players[selectedPlayer].hit.HitDurationUpgraded);
		}
	}

	/// <summary>
	/// Example: a race with player 2 and then one with player 0 removes player 2's handlers, adds
	/// player 0's and sets lastRacePlayer to 0. Picking the same player twice removes and then
	/// re-adds its handlers, so none are subscribed twice.
	/// </summary>
	private void updatePlayerListeners()
	{
		if (lastRacePlayerExists())
		{
			removePlayerListeners(getLastRacePlayer());
		}
		addPlayerListeners(getSelectedPlayer());

		lastRacePlayer = selectedPlayer;
	}

	/// <summary>
	/// Each subscription here needs a matching removal in removePlayerListeners. Without it, an
	/// earlier player's handlers would stay attached and that Player would react to later races.
	/// </summary>
	private void addPlayerListeners(Player player)
	{
		EventManager.StartRace += new EventHandler<StartRaceEventArgs>(player.StartRunningHandler);
		EventManager.EndRace += new EventHandler<EventArgs>(player.EndRunningHandler);
		EventManager.RaceTimeOut += new EventHandler<EventArgs>(player.RaceTimeOutHandler);
		EventManager.AbortRaceTimeOut += new EventHandler<EventArgs>(player.AbortRaceTimeOutHandler);
		EventManager.SaveMe += new EventHandler<SaveMeEventArgs>(player.SaveMeHandler);
		EventManager.PlayerChangeLane += new EventHandler<PlayerChangeLaneEventArgs>(player.ChangeLaneHandler);
		EventManager.Pause += new EventHandler<PauseEventArgs>(player.PauseHandler);
		EventManager.Resume += new EventHandler<EventArgs>(player.ResumeHandler);
		EventManager.StartTutorialStep += new EventHandler<StartTutorialStepEventArgs>(player.StartTutorialStepHandler);
		EventManager.StartTutorial += new EventHandler<EventArgs>(player.StartTutorialHandler);
		EventManager.EndTutorial += new EventHandler<EventArgs>(player.EndTutorialHandler);

		EventManager.ShotHitPlayer += new EventHandler<ShotHitPlayerEventArgs>(player.ShotHitPlayerHandler);
		EventManager.JumpRamp += new EventHandler<EventArgs>(player.JumpRampHandler);
		EventManager.TakeReductive += new EventHandler<TakeReductiveEventArgs>(player.TakeReductiveHandler);
	}

	private void removePlayerListeners(Player player)
	{
		EventManager.StartRace -= new EventHandler<StartRaceEventArgs>(player.StartRunningHandler);
		EventManager.EndRace -= new EventHandler<EventArgs>(player.EndRunningHandler);
		EventManager.RaceTimeOut -= new EventHandler<EventArgs>(player.RaceTimeOutHandler);
		EventManager.AbortRaceTimeOut -= new EventHandler<EventArgs>(player.AbortRaceTimeOutHandler);
		EventManager.SaveMe -= new EventHandler<SaveMeEventArgs>(player.SaveMeHandler);
		EventManager.PlayerChangeLane -= new EventHandler<PlayerChangeLaneEventArgs>(player.ChangeLaneHandler);
		EventManager.Pause -= new EventHandler<PauseEventArgs>(player.PauseHandler);
		EventManager.Resume -= new EventHandler<EventArgs>(player.ResumeHandler);
		EventManager.StartTutorialStep -= new EventHandler<StartTutorialStepEventArgs>(player.StartTutorialStepHandler);
		EventManager.StartTutorial -= new EventHandler<EventArgs>(player.StartTutorialHandler);
		EventManager.EndTutorial -= new EventHandler<EventArgs>(player.EndTutorialHandler);

		EventManager.ShotHitPlayer -= new EventHandler<ShotHitPlayerEventArgs>(player.ShotHitPlayerHandler);
		EventManager.JumpRamp -= new EventHandler<EventArgs>(player.JumpRampHandler);
		EventManager.TakeReductive -= new EventHandler<TakeReductiveEventArgs>(player.TakeReductiveHandler);
	}

	private void setPlayersIniPosRace()
	{
		CoreConfig.Instance.players[selectedPlayer].playerGameplay.transform.position = CoreConfig.Instance.players[selectedPlayer].iniGameplayPosition;
	}

	private void disableAllGameplayPlayers()
	{
		// Hides every configured gameplay object, not just the selected one.
		for (int i=0; i<CoreConfig.Instance.players.Count; i++)
		{
			CoreConfig.Instance.players[i].playerGameplay.SetActive(false);
		}
	}

	private void enableSelectedPlayer()
	{
		CoreConfig.Instance.players[selectedPlayer].playerGameplay.SetActive(true);
	}

	private void disableSelectedPlayer()
	{
		CoreConfig.Instance.players[selectedPlayer].playerGameplay.SetActive(false);
	}

	/// <summary>
	/// The index is stored at once, but the race start waits WaitTime seconds. If a second
	/// selection arrives within the delay, it overwrites the index and schedules another
	/// onStartRace, and both calls use the latest index.
	/// </summary>
	private void selectToPlayHandler(object sender, SelectToPlayEventArgs e)
	{
		selectedPlayer = e.SelectedPlayer;
		
		Invoke("onStartRace", e.WaitTime);
	}

	private void endRaceHandler(object sender, EventArgs e)
	{
		// Hides only the currently selected car. Its event handlers stay subscribed until the next
		// race start or destroy.
		disableSelectedPlayer();
	}

	private Player getSelectedPlayer()
	{
		// Returns null for -1 or any index outside the list.
		if (selectedPlayer >= 0 && selectedPlayer < CoreConfig.Instance.players.Count)
		{
			return CoreConfig.Instance.players[selectedPlayer].Player;
		}
		return null;
	}

	private Player getLastRacePlayer()
	{
		if (lastRacePlayer >= 0 && lastRacePlayer < CoreConfig.Instance.players.Count)
		{
			return CoreConfig.Instance.players[lastRacePlayer].Player;
		}
		return null;
	}
	
	private bool isPlayerSelected()
	{
		// Only -1 counts as no selection.
		return selectedPlayer != -1;
	}

	private bool lastRacePlayerExists()
	{
		return lastRacePlayer != -1;
	}
	#endregion
}
