/*
 * Checks the sound manager by starting the game from saved preferences, clicking buttons, raising
 * EventManager events directly and advancing the engine's clock. It then reads which AudioSource
 * fields of the SoundManager are playing and counts the "sound ..." lines in the captured output.
 * StartRace brings a returning player into a running race and clears the output, so later counts
 * see only what the test itself sets off. The pause tests broadcast Unity's OnApplicationPause
 * message to the scene, as happens when the app leaves and comes back.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityHost;
using Xunit;

// The sound option, the race's sounds and the countdown when the app comes back.
public class SoundTests : GameTest
{
	/// <summary>
	/// Looked up on each access, so it finds the SoundManager of the game started by the current
	/// test.
	/// </summary>
	static SoundManager Sound { get { return Object.FindObjectOfType<SoundManager>(); } }
	/// <summary>
	/// Reads the UISprite's enabled flag, not whether the object is active, so an icon counts as
	/// shown only while its sprite draws.
	/// </summary>
	static bool Shown(string sprite) { return Find(sprite).GetComponent<UISprite>().enabled; }

	/// <summary>
	/// The preferences mark the first character as owned, the tutorial as done and the first
	/// install as past, so Play starts a plain race. 2.1 seconds take it past the start, and
	/// clearing the output makes every later count start from zero.
	/// </summary>
	void StartRace()
	{
		SavedPrefs("int Player_0=1", "int TutorialDone=1", "string FirstInstalation=False");
		StartGame();
		Click("BttPlay");
		Engine.Run(2.1f);
		ClearOutput();
	}

	[Fact]
	public void TheSoundButtonSwitchesTheIconTheListenerAndTheSavedOption()
	{
		SavedPrefs("int Player_0=1", "int TutorialDone=1");
		StartGame();
		Assert.True(Sound.music.isPlaying);
		// The sound button lives in the options panel, so the panel is opened first.
		Click("BttOptions");
		Click("BttSound");
		Assert.True(Shown("IconSoundOff"));
		Assert.False(Shown("IconSoundOn"));
		// Turning sound off pauses the global AudioListener and writes the option as 0 to the
		// saved preferences file in the data folder.
		Assert.True(AudioListener.pause);
		Assert.Contains("int SoundOptionUser=0", File.ReadAllLines(Path.Combine(DataPath, "files", "PlayerPrefs.txt")));
		ClearOutput();
		// After the output is cleared, turning sound back on logs exactly one music line, so the
		// music starts again once.
		Click("BttSound");
		Assert.True(Shown("IconSoundOn"));
		Assert.False(AudioListener.pause);
		Assert.Equal(1, Count("sound music"));

		// Off again: a race plays no sound.
		Click("BttSound");
		Click("BttCloseOptions");
		// Clearing here leaves out the button sounds, so the race and its coin are what must log
		// no line starting with "sound ".
		ClearOutput();
		Click("BttPlay");
		Engine.Run(3);
		EventManager.OnTakeCoin(null);
		Assert.Equal(Gameplay.State.Racing, GameplayData.GameplayState);
		Assert.Equal(0, Count("sound "));
		Assert.False(Sound.idle.isPlaying);
	}

	[Fact]
	public void UnlockingACharacterOnceLoadedPlaysTheBuySound()
	{
		StartGame();
		Click("BttPlay");
		// Without saved preferences, checking character 0 after Play returns true and leaves the
		// buy sound playing.
		Assert.True(Database.LoadUnlockPlayer(0));
		Assert.True(Sound.buy.isPlaying);
	}

	[Fact]
	public void ARaceSoundsItsStartCheckpointTimeOutSaveMeAndTheScoreInTurn()
	{
		SavedPrefs(ReturningRacer);
		StartGame();
		// An empty spawn list keeps traffic off the road, so the race runs on until its time is
		// up.
		EventManager.OnInitializeSpawn(new List<SpawnObj>());
		Click("BttPlay");
		Assert.True(Sound.startRace.isPlaying && Sound.bttStartRace.isPlaying);
		// The engine's idle fades in from two seconds on.
		Engine.Run(2.1f);
		Assert.True(Sound.idle.isPlaying);
		// Just past two seconds the idle is still under its full volume of 0.6; by 3.6 seconds it
		// has reached it.
		Assert.True(Sound.idle.volume < 0.6f);
		Engine.Run(1.5f);
		Assert.Equal(0.6f, Sound.idle.volume, 3);

		while (GameplayData.GameplayState == Gameplay.State.Racing) Engine.Frame(1f / 60f);
		// The race left Racing when its time ran out: one checkpoint line, the end sound playing
		// and the idle stopped.
		Assert.Equal(1, Count("sound checkpoint"));
		Assert.True(Sound.endRace.isPlaying);
		Assert.False(Sound.idle.isPlaying);
		while (GameplayData.GameplayState != Gameplay.State.Dead) Engine.Frame(1f / 60f);
		Assert.True(Sound.saveMe.isPlaying);

		// Dead end: the save-me sound stops and the score's sounds follow one another.
		while (GameplayData.GameplayState != Gameplay.State.DeadEnd) Engine.Frame(1f / 60f);
		Assert.False(Sound.saveMe.isPlaying);
		// The score sound is delayed: none at DeadEnd, one after 0.25 seconds. The result texts
		// follow it, with the fifth sounded by 1.15 seconds and the first not yet at 0.25.
		Assert.Equal(0, Count("sound score"));
		Engine.Run(0.25f);
		Assert.Equal(1, Count("sound score"));
		Assert.Equal(0, Count("sound resultText1"));
		Engine.Run(0.9f);
		Assert.Equal(1, Count("sound resultText5"));
	}

	[Fact]
	public void SlipstreamTurboAndHitsEachStopTheOtherEngineSounds()
	{
		StartRace();
		// One combo starts the combo and slipstream sounds and stops the idle.
		EventManager.OnAddCombo(1);
		Assert.True(Sound.combo.isPlaying && Sound.startSlipsteam.isPlaying && Sound.idleSlipsteam.isPlaying);
		Assert.False(Sound.idle.isPlaying);

		// Each turbo item logs an item sound. The third starts the turbo, stops the slipstream
		// idle and raises the music's pitch to 1.2; after 1.1 seconds both turbo idle loops play.
		for (int i = 0; i < 3; i++) EventManager.OnTakeTurbo(null);
		Assert.Equal(3, Count("sound item"));
		Assert.True(Sound.startTurbo.isPlaying);
		Assert.False(Sound.idleSlipsteam.isPlaying);
		Assert.Equal(1.2f, Sound.music.pitch);
		Engine.Run(1.1f);
		Assert.True(Sound.idleTurbo.isPlaying && Sound.idleTurbo2.isPlaying);

		// The turbo runs out: its end sounds, then the idle comes back alone.
		while (GameplayData.IsTurboEnabled) Engine.Frame(1f / 60f);
		Assert.True(Sound.endTurbo.isPlaying);
		Assert.False(Sound.idleTurbo.isPlaying || Sound.idleTurbo2.isPlaying);
		// When the turbo ends the music's pitch is back to 1, and 1.1 seconds later the idle is
		// playing again.
		Assert.Equal(1f, Sound.music.pitch);
		Engine.Run(1.1f);
		Assert.True(Sound.idle.isPlaying);

		// A front hit takes the engine's place for three seconds.
		EventManager.OnPlayerHit(true, false, Vector3.zero, GameplayData.Player.transform);
		Assert.True(Sound.hitPlayerFront.isPlaying);
		Assert.False(Sound.idle.isPlaying);
		Engine.Run(3.1f);
		Assert.True(Sound.idle.isPlaying);
		Assert.False(Sound.hitPlayerFront.isPlaying);
	}

	[Fact]
	public void OpponentHitsExplosionsCoinsAndRampsPlayTheirSounds()
	{
		StartRace();
		Transform car = new GameObject("Car").transform;
		// One front hit and two side hits on the same car log one line of each kind.
		EventManager.OnOpponentHit(true, Vector3.zero, car);
		EventManager.OnOpponentHit(false, Vector3.zero, car);
		EventManager.OnOpponentHit(false, Vector3.zero, car);
		Assert.Equal(1, Count("sound hitFront"));
		// A side hit sounds once while the same car keeps rubbing.
		Assert.Equal(1, Count("sound hitSide"));

		// Explosions take a free source each, the last one over again.
		for (int i = 0; i < 3; i++) EventManager.OnOpponentExplosion(car, true);
		// Three explosions at once log explosion0 once and explosion1 twice. After 1.1 seconds the
		// first source is free again, so a fourth explosion logs explosion0 a second time.
		Assert.Equal(1, Count("sound explosion0"));
		Assert.Equal(2, Count("sound explosion1"));
		Engine.Run(1.1f);
		EventManager.OnOpponentExplosion(car, true);
		Assert.Equal(2, Count("sound explosion0"));

		EventManager.OnTakeCoin(null);
		Assert.True(Sound.coin.isPlaying);
		// A ramp's start plays its start and idle loops, and the idle still runs two seconds
		// later. The ramp's end plays its end sound and stops the idle.
		EventManager.OnRampStart();
		Assert.True(Sound.rampStart.isPlaying && Sound.rampIdle.isPlaying);
		Engine.Run(2);
		Assert.True(Sound.rampIdle.isPlaying);
		EventManager.OnRampEnd();
		Assert.True(Sound.rampEnd.isPlaying);
		Assert.False(Sound.rampIdle.isPlaying);
	}

	[Fact]
	public void ComingBackToARaceCountsDownTwoOneGoWithItsSound()
	{
		StartRace();
		// Pausing and then resuming mid-race puts the game in Pause and starts the countdown
		// sound.
		Engine.Broadcast("OnApplicationPause", true);
		Engine.Broadcast("OnApplicationPause", false);
		Assert.Equal(Gameplay.State.Pause, GameplayData.GameplayState);
		Assert.True(Sound.countDown.isPlaying);
		// After one frame the CowntDown label shows "2", after each further second "1" and then
		// "GO!", with the race back in Racing. 1.1 seconds later the label's object can no longer
		// be found.
		Engine.Frame(1f / 60f);
		Assert.Equal("2", Text("CowntDown"));
		Engine.Run(1);
		Assert.Equal("1", Text("CowntDown"));
		Engine.Run(1);
		Assert.Equal("GO!", Text("CowntDown"));
		Assert.Equal(Gameplay.State.Racing, GameplayData.GameplayState);
		Engine.Run(1.1f);
		Assert.Null(Find("CowntDown"));
	}

	[Fact]
	public void ComingBackOutsideARaceOrInTheTutorialDoesNothing()
	{
		SavedPrefs("int Player_0=1", "int TutorialDone=1");
		StartGame();
		// Resuming on the select screen leaves the state at Offgame.
		Engine.Broadcast("OnApplicationPause", false);
		Assert.Equal(Gameplay.State.Offgame, GameplayData.GameplayState);

		Click("BttPlay");
		Engine.Run(2.1f);
		ClearOutput();
		// TutorialActive is set only around the broadcast, so resuming during the tutorial neither
		// pauses nor counts down, and the race goes on afterwards.
		GameplayData.TutorialActive = true;
		Engine.Broadcast("OnApplicationPause", false);
		GameplayData.TutorialActive = false;
		Engine.Run(0.5f);
		Assert.Equal(Gameplay.State.Racing, GameplayData.GameplayState);
		Assert.Null(Find("CowntDown"));
		Assert.Equal(0, Count("sound countDown"));
	}
}
