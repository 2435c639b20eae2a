/*
 * Drives whole races in the scene that GameTest builds, stepping the engine by frames or seconds
 * and reading the player's transform, GameplayData and the UI labels. Most tests go through
 * StartRace; others fire the game's events or set GameplayData directly after a short StartGame.
 * State runs from Racing through TimeOut, Dead and DeadEnd, and results are read back from
 * Database once the race is over.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityHost;
using Xunit;

// The race: from Play to the score screen and back.
public class RaceTests : GameTest
{
	/// <summary>
	/// Evaluated on each use, so it gives whichever player the current race assigned.
	/// </summary>
	static Player Racer { get { return GameplayData.Player; } }

	// A returning player with the free character unlocked presses play on an empty road; the race starts two seconds later.
	// It is not the day's first race and the boss's odds are spent, so no boss comes.
	void StartRace(params string[] prefs)
	{
		// The test's own prefs are appended to ReturningRacer, so extra values such as Coins or XP
		// keep the tutorial and boss settings.
		SavedPrefs(ReturningRacer.Concat(prefs).ToArray());
		StartGame();
		EventManager.OnInitializeSpawn(new List<SpawnObj>());
		Click("BttPlay");
		// 2.1 seconds clears the two-second start delay by a few frames.
		Engine.Run(2.1f);
	}

	[Fact]
	public void PlayStartsTheRaceTwoSecondsLaterAndCountsDistanceAndTime()
	{
		// Prefs are written by hand here with a high score of 300, so the high score banner may
		// only show once the race passes 300 meters.
		SavedPrefs("int Player_0=1", "int TutorialDone=1", "int HighScoreUser=300");
		StartGame();
		Click("BttPlay");
		// 1.8 seconds is still inside the delay and 2.1 is past it, which brackets the start at
		// two seconds.
		Engine.Run(1.8f);
		Assert.False(UIManager.Instance.IsPanelGameplay());
		Engine.Run(0.3f);
		Assert.True(UIManager.Instance.IsPanelGameplay());
		Assert.Equal(GameplayData.Player, CoreConfig.Instance.players[0].Player);

		float z = Racer.transform.position.z;
		Engine.Run(3);
		Assert.True(Racer.transform.position.z > z + 50);
		// The score label may trail GameplayData.TotalMeters by at most two meters.
		Assert.InRange(int.Parse(Text("GameplayScore")), GameplayData.TotalMeters - 2, GameplayData.TotalMeters);
		Assert.Equal("17\"", Text("GameplayTime"));
		// With no tap yet, the player's listed line still starts with 0.00 0.00.
		Assert.Contains(GameScene.Show(), l => l.StartsWith("player 0.00 0.00 "));
		Assert.NotEqual("NEW HIGH SCORE", Text("GameplayHighscoreTitle"));

		Engine.Run(3);
		Assert.True(GameplayData.TotalMeters > 300);
		Assert.Equal("NEW HIGH SCORE", Text("GameplayHighscoreTitle"));
		Assert.Equal(Text("GameplayScore"), Text("GameplayHighscoreNumber"));
	}

	[Fact]
	public void TapsMoveThePlayerToTheLaneBesideAndNotPastTheEdge()
	{
		StartRace();
		Tap(true);
		Engine.Run(1);
		Assert.Equal(Lane.Left, Racer.CurrentLane);
		// Lanes sit three units apart around zero; a second left tap from Left changes neither
		// lane nor position.
		Assert.Equal(-3f, Racer.transform.position.x, 1);

		Tap(true);
		Engine.Run(1);
		Assert.Equal(Lane.Left, Racer.CurrentLane);
		Assert.Equal(-3f, Racer.transform.position.x, 1);

		Tap(false);
		Engine.Run(1);
		Tap(false);
		Engine.Run(1);
		Assert.Equal(Lane.Right, Racer.CurrentLane);
		Assert.Equal(3f, Racer.transform.position.x, 1);
	}

	[Fact]
	public void ATapDuringALaneChangeCountsFromTheLaneBeingReached()
	{
		StartRace();
		Tap(false);
		Engine.Run(0.2f);
		// 0.2 seconds into the move the player is between lanes, so the left tap counts from Right
		// and ends in Middle; counted from Middle it would end in Left.
		Assert.InRange(Racer.transform.position.x, 0.5f, 2.9f);
		Tap(true);
		Engine.Run(1.5f);
		Assert.Equal(Lane.Middle, Racer.CurrentLane);
		Assert.Equal(0f, Racer.transform.position.x, 1);
	}

	[Fact]
	public void ComingBackToTheAppPausesTheRaceForACountdown()
	{
		StartRace();
		Engine.Run(1);
		Engine.Broadcast("OnApplicationPause", true);
		Engine.Broadcast("OnApplicationPause", false);
		// One frame lets the game react to the resume before position and meters are sampled.
		Engine.Frame(1f / 60f);
		float z = Racer.transform.position.z;
		int meters = GameplayData.TotalMeters;
		// 1.9 seconds into the countdown the player has not moved and no meters were added.
		Engine.Run(1.9f);
		Assert.Equal(Gameplay.State.Pause, GameplayData.GameplayState);
		Assert.Equal(z, Racer.transform.position.z, 2);
		Assert.Equal(meters, GameplayData.TotalMeters);

		Engine.Run(0.2f);
		Assert.Equal(Gameplay.State.Racing, GameplayData.GameplayState);
		// Past two seconds the race resumes at speed, above 20 units per second along z.
		Assert.True(Racer.GetComponent<Rigidbody>().velocity.z > 20);
	}

	[Fact]
	public void TheLaneBesideEndsAtTheEdges()
	{
		StartGame(1);
		Assert.Equal(Lane.Left, EventManager.OnNextLane(Lane.Middle, InputAction.Left).NewLane);
		Assert.Equal(Lane.Middle, EventManager.OnNextLane(Lane.Left, InputAction.Right).NewLane);
		Assert.Equal(Lane.Right, EventManager.OnNextLane(Lane.Middle, InputAction.Right).NewLane);
		// A null NewLane is the answer at the edges, which is why a tap there changes nothing.
		Assert.Null(EventManager.OnNextLane(Lane.Left, InputAction.Left).NewLane);
		Assert.Null(EventManager.OnNextLane(Lane.Right, InputAction.Right).NewLane);
	}

	[Fact]
	public void TheTrackIsLaidAheadOfThePlayerAndGivenBackBehind()
	{
		StartRace();
		List<Block> laid = new List<Block>();
		int given = 0;
		// The list is kept from the events alone, so after ten seconds it holds just the blocks
		// still on the road.
		EventManager.PlaceBlock += (s, e) => laid.Add(e.Block);
		EventManager.ReleaseBlock += (s, e) => { laid.Remove(e.Block); given++; };
		Engine.Run(10);

		float z = Racer.transform.position.z;
		Assert.True(given > 0);
		Assert.All(laid, b => Assert.True(b.Obj.activeSelf && !b.Free));
		Assert.True(laid.Max(b => b.Obj.transform.position.z + b.Length) >= z + 300);
		// No block still laid ends more than 51 units behind the player.
		Assert.True(laid.Min(b => b.Obj.transform.position.z + b.Length) >= z - 50 - 1);
		Assert.All(laid, b => Assert.Equal(ThemeId.Theme0, b.ThemeID));
	}

	[Fact]
	public void ReachingTheCheckpointAddsItsTimeAndMovesTheDistanceRangeOn()
	{
		StartRace();
		Assert.Equal(0f, GameplayData.CheckpointIni, 0);
		Assert.Equal(500f, GameplayData.CheckpointEnd);
		while (Racer.transform.position.z < 495) Engine.Frame(1f / 60f);
		float left = GameplayData.CheckpointTime - GameplayData.RaceTime;
		Engine.Run(0.5f);

		// The second checkpoint's 10 seconds come on top of what was left.
		Assert.Equal(left + 10, GameplayData.CheckpointTime - GameplayData.RaceTime, 0);
		Assert.Equal(Mathf.Ceil(GameplayData.CheckpointTime - GameplayData.RaceTime) + "\"", Text("GameplayTime"));
		// The analytics line is printed once, not once per frame past the checkpoint.
		Assert.Equal(1, Count("analytics event: CheckPoint, L1,"));
		Assert.Equal(500f, GameplayData.CheckpointIni);
		Assert.Equal(1000f, GameplayData.CheckpointEnd);
		Assert.Equal(Gameplay.State.Racing, GameplayData.GameplayState);
	}

	[Fact]
	public void TimeOutLeadsToSaveMeAndThenToTheScoreWithTheRaceSaved()
	{
		StartRace("int Coins=40", "int HighScoreUser=100");
		while (GameplayData.GameplayState == Gameplay.State.Racing) Engine.Frame(1f / 60f);
		Assert.Equal(Gameplay.State.TimeOut, GameplayData.GameplayState);
		Assert.Equal(GameplayData.CheckpointTime, GameplayData.RaceTime, 1);

		// The Save Me panel opens between 2.9 and 3.4 seconds after time out, and with it the
		// state is Dead.
		Engine.Run(2.9f);
		Assert.False(UIManager.Instance.IsPanelSaveMe());
		Engine.Run(0.5f);
		Assert.True(UIManager.Instance.IsPanelSaveMe());
		Assert.Equal(Gameplay.State.Dead, GameplayData.GameplayState);

		// Four seconds without an answer on Save Me lead to DeadEnd and the score panel.
		Engine.Run(4);
		Assert.Equal(Gameplay.State.DeadEnd, GameplayData.GameplayState);
		Assert.True(UIManager.Instance.IsPanelScore());
		Engine.Run(5);
		int total = GameplayData.TotalMeters;
		Assert.Equal(total.ToString(), Text("ScoreTotal"));
		Assert.Equal(((int)GameplayData.DistanceMeters).ToString(), Text("ScoreDistance"));
		Assert.True(Find("NewHighScore").activeInHierarchy);
		// The total beat the saved 100, so it is both high and last score; coins stay at the saved
		// 40 and the one checkpoint counted is the first.
		Assert.Equal(total, Database.LoadHighscore());
		Assert.Equal(total, Database.LoadLastScore());
		Assert.Equal(40, Database.LoadCoins());
		Assert.Equal(1, Database.LoadTotalCheckpoints());
		// XP is half a percent of distance: 1000 meters give 5.
		Assert.Equal(GameplayData.DistanceMeters * 0.005f, Database.LoadXP(), 2);
		Assert.False(UIManager.Instance.IsPanelLevelUpXP());
	}

	[Fact]
	public void GivingUpEndsTheCountdownAndALevelUpOpensItsPanel()
	{
		StartRace("float XP=999");
		while (GameplayData.GameplayState != Gameplay.State.Dead) Engine.Frame(1f / 60f);
		Engine.Run(0.5f);
		Click("BttGiveUp");
		Assert.True(UIManager.Instance.IsPanelScore());
		Engine.Run(0.5f);
		Assert.Equal(1, Database.LoadLevelXP());
		Assert.True(UIManager.Instance.IsPanelLevelUpXP());
		// The first level's 1000 is taken off: 400 meters give 2, and 999 + 2 - 1000 leaves 1.
		Assert.Equal(999 + GameplayData.DistanceMeters * 0.005f - 1000, Database.LoadXP(), 2);
		// The first level's reward is paid.
		Assert.Equal(500, Database.LoadCoins());
	}

	[Fact]
	public void BackReturnsToTheSelectScreenAndAnotherRaceCanStart()
	{
		StartRace();
		while (GameplayData.GameplayState != Gameplay.State.DeadEnd) Engine.Frame(1f / 60f);
		Engine.Run(1);
		Click("BttEndRace");
		Assert.True(UIManager.Instance.IsPanelSelect());
		Assert.Equal(Gameplay.State.Offgame, GameplayData.GameplayState);
		Assert.False(CoreConfig.Instance.players[0].playerGameplay.activeSelf);
		// The select screen's analytics line was printed at the game's start and again on coming
		// back.
		Assert.Equal(2, Count("analytics screen: MainMenu_Player01"));

		Click("BttPlay");
		Engine.Run(2.5f);
		Assert.Equal(Gameplay.State.Racing, GameplayData.GameplayState);
		Assert.True(UIManager.Instance.IsPanelGameplay());
		// RaceTime starts again from zero for the new race.
		Assert.InRange(GameplayData.RaceTime, 0f, 0.6f);
	}

	[Fact]
	public void RaceMetersFollowTheMetersFactorAndTheComboMultiplier()
	{
		StartRace();
		Engine.Run(1);
		int before = GameplayData.TotalMeters;
		float z = Racer.transform.position.z;
		GameplayData.ComboAmount = 3;
		Engine.Frame(1f / 60f);
		// A frame's meters are the distance moved rounded up to whole meters, times the combo
		// amount: moving 0.5 with a combo of 3 adds ceil(0.5) × 3 = 3.
		Assert.Equal(before + 3 * Mathf.CeilToInt(Racer.transform.position.z - z), GameplayData.TotalMeters);
	}

	[Fact]
	public void RaceXPIsCappedPerStat()
	{
		StartGame(1);
		GameplayData.DistanceMeters = 2000000;
		GameplayData.ExplosionsMeters = 10;
		GameplayData.ComboMeters = 1000000;
		GameplayData.TurboMeters = 5;
		// Each stat is capped on its own: 2,000,000 distance meters count as 9500 and 1,000,000
		// combo meters as 5000, while the small explosion and turbo values add 1 and 2.
		Assert.Equal(9500 + 1 + 5000 + 2, EventManager.OnAskForRaceXP().RaceXP, 2);
	}

	[Fact]
	public void OneRaceCrossesAtMostOneLevelAndTheTopLevelKeepsItsXP()
	{
		SavedPrefs("float XP=900", "int XPLevel=0");
		StartGame(1);
		GameplayData.DistanceMeters = 2000000;
		// OnDeadEnd ends a race without driving one, using the distance set above.
		EventManager.OnDeadEnd();
		Engine.Run(0.1f);
		Assert.Equal(1, Database.LoadLevelXP());
		// 900 + 9500 - 1000 would pass the next level's 3000: it stops 12% short of it.
		Assert.Equal(3000 * 0.88f, Database.LoadXP(), 1);

		PlayerPrefs.SetInt("XPLevel", 5);
		PlayerPrefs.SetFloat("XP", 7);
		EventManager.OnDeadEnd();
		Assert.Equal(5, Database.LoadLevelXP());
		// At level 5 the saved level and XP are left as they were.
		Assert.Equal(7f, Database.LoadXP());
	}
}
