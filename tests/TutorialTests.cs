/*
 * Tests drive a race through the UI and engine on a fresh data folder and check the first-race
 * tutorial it plays. Event handlers record each tutorial step, tutorial state, slipstream item and
 * player hit into one list, in the order they are raised. The tests then compare that log, the
 * sprites on screen, the lane, the HUD and the saved TutorialDone flag with what each tap should
 * produce. The last test raises each tutorial state directly and checks which taps reach the
 * player as input keys.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityHost;
using Xunit;
using TutorialState = Tutorial.TutorialState;

// The tutorial: the first race on a fresh data folder.
public class TutorialTests : GameTest
{
	/// <summary>
	/// Handlers stay subscribed for the whole test, so a later race appends to the same log; the
	/// second test counts entries to tell races apart.
	/// </summary>
	readonly List<string> events = new List<string>();

	static Player Racer { get { return GameplayData.Player; } }

	/// <summary>
	/// Lists the names of shown sprites in scene order, with the "sprite " prefix removed, so a
	/// step's arrows and hands can be compared as one string.
	/// </summary>
	static string Sprites() { return string.Join(" ", GameScene.Show().Where(l => l.StartsWith("sprite ")).Select(l => l.Substring(7))); }

	static bool Shown(string name) { return Find(name) != null; }

	// A first start: the free character unlocks on the first click and plays on the second.
	void StartFirstRace()
	{
		StartGame();
		// Subscribed only after StartGame, so the log starts with the race's first tutorial step.
		EventManager.StartTutorialStep += (s, e) => events.Add(e.Step.ToString());
		EventManager.StartTutorialState += (s, e) => events.Add(e.State.ToString());
		EventManager.GetItemSlipSteam += (s, e) => events.Add("slipstream");
		EventManager.PlayerHit += (s, e) => events.Add("hit");
		Click("BttPlay");
		Click("BttPlay");
		Engine.Run(3.6f);
	}

	// Each step's tap, with time for the next step to set up.
	void Steps(params bool[] left)
	{
		// Tap(true) is a left tap and Tap(false) a right tap.
		foreach (bool l in left)
		{
			Tap(l);
			Engine.Run(1.5f);
		}
	}

	[Fact]
	public void TheFirstRaceWalksTheStepsInOrderThenCountsDownToTheRace()
	{
		StartFirstRace();
		Assert.Equal("LeftArrow LeftArrowHighlight LeftHand", Sprites());
		Assert.False(Shown("GameplayScore") || Shown("GroupTime") || Shown("GroupDistance") || Shown("GroupTurbos"));
		// A right tap while only the left side is asked for is ignored, so the state stays
		// WaitInputLeft.
		Tap(false);
		Assert.Equal(TutorialState.WaitInputLeft.ToString(), events.Last());
		Steps(true);
		Assert.Equal(Lane.Left, Racer.CurrentLane);
		Assert.Equal("RightArrow RightArrowHighlight RightHand", Sprites());
		Tap(true);
		Steps(false);
		Assert.Equal(Lane.Middle, Racer.CurrentLane);
		Assert.Equal("LeftArrow RightArrow LeftArrowHighlight RightArrowHighlight LeftHand RightHand", Sprites());
		// from the left lane, a tap toward the edge leads nowhere and clears nothing
		Steps(true, true, false);
		// Two lane changes count in the combo: the first left and the final right; the left tap at
		// the edge adds none.
		Assert.Equal(2, GameplayData.ComboAmount);
		Assert.Equal("TurboEmpty1 TurboEmpty2 TurboEmpty3 LeftArrow RightArrow", Sprites());
		// The game is frozen while the free-input step waits, yet tutorial time keeps counting and
		// race time stays at zero.
		Assert.True(Time.timeScale == 0 && AudioListener.pause);
		Assert.True(GameplayData.TutorialTime > 4 && GameplayData.RaceTime == 0);
		Assert.Equal(0, GameplayData.TotalMeters + GameplayData.ComboMeters);
		Assert.False(Database.LoadTutorialDone());

		Tap(true);
		List<string> count = new List<string>();
		// 300 frames of 1/60 s give five seconds to catch each distinct countdown text once.
		for (int i = 0; i < 300; i++)
		{
			Engine.Frame(1f / 60f);
			string text = Shown("CowntDown") ? Text("CowntDown") : null;
			if (text != null && !count.Contains(text)) count.Add(text);
		}
		Assert.Equal(new[] { "3", "2", "1", "GO!" }, count);
		Assert.True(Shown("GameplayScore") && Shown("GroupTime") && Shown("GroupDistance"));
		Assert.True(GameplayData.TotalMeters > 0 && GameplayData.RaceTime > 0 && !GameplayData.TutorialActive && !AudioListener.pause);
		Assert.Equal(1, GameplayData.TurboAmount);

		List<string> expected = new List<string>();
		string[] waits = { "WaitInputLeft", "WaitInputRight", "WaitInputLeftOrRight", "WaitInputLeftOrRight", "FreeInput" };
		foreach (Tutorial.TutorialStep step in System.Enum.GetValues(typeof(Tutorial.TutorialStep)))
		{
			expected.Add(step.ToString());
			// Steps from SlipStream2 onward also log a slipstream pickup right after the step
			// starts.
			if (step >= Tutorial.TutorialStep.SlipStream2) expected.Add("slipstream");
			expected.AddRange(new[] { "BlockInput", waits[(int)step], "Clear" });
		}
		Assert.Equal(expected, events);
	}

	[Fact]
	public void TheTutorialIsSavedDoneAtItsEndAndComesBackWhenItsMarkIsCleared()
	{
		StartFirstRace();
		// Five correct taps (left, right, left, right, then the free tap) finish the tutorial.
		Steps(true, false, true, false, true);
		Engine.Run(4);
		Assert.Contains("TutorialDone=1", PlayerPrefs.Entries());
		Assert.Contains("int TutorialDone=1", File.ReadAllLines(Path.Combine(DataPath, "files", "PlayerPrefs.txt")));
		EventManager.OnDeadEnd();
		Engine.Run(1);
		Click("BttEndRace");

		int seen = events.Count;
		Click("BttPlay");
		Engine.Run(4);
		Assert.Equal(seen, events.Count);
		Assert.True(GameplayData.RaceTime > 1 && Shown("GameplayScore"));
		EventManager.OnDeadEnd();
		Engine.Run(1);
		Click("BttEndRace");

		// what the options' test button does
		Database.SaveTutorialDone(false);
		Click("BttPlay");
		Engine.Run(3.6f);
		// With the flag cleared, the tutorial restarts from its first step, RaceStart.
		Assert.Equal(new[] { "RaceStart", "BlockInput", "WaitInputLeft" }, events.Skip(seen));
		Assert.True(GameplayData.TutorialActive);
	}

	[Fact]
	public void EachTutorialStateLetsThroughOnlyItsSides()
	{
		// The character is already owned, so one click starts a race without the tutorial.
		SavedPrefs("int Player_0=1", "int TutorialDone=1");
		StartGame();
		Click("BttPlay");
		Engine.Run(2.1f);
		List<InputAction> keys = new List<InputAction>();
		EventManager.PlayerInputKey += (s, e) => keys.Add(e.InputAction);
		// Indexed by each state's ordinal; an empty entry means that state lets no tap through.
		string[] through = { "Left Right", "", "Left", "Right", "Left Right", "Left Right" };
		foreach (TutorialState state in System.Enum.GetValues(typeof(TutorialState)))
		{
			keys.Clear();
			EventManager.OnStartTutorialState(state);
			Tap(true);
			Tap(false);
			Assert.Equal(through[(int)state], string.Join(" ", keys));
		}
	}
}
