using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityHost;
using Xunit;

// The racing character's animations, the flashing lights, the wheels, the boss's floating text, and the scene's
// objects leaving the game's events when they go.
public class SceneScriptTests : GameTest
{
	// A race on an empty road with the given character, the first two unlocked.
	void StartRace(int player)
	{
		SavedPrefs(ReturningRacer.Concat(new[] { "int Player_1=1" }).ToArray());
		StartGame();
		EventManager.OnInitializeSpawn(new List<SpawnObj>());
		for (int i = 0; i < player; i++) Click("BttSelectRight");
		Click("BttPlay");
		Engine.Run(2.1f);
	}

	static void Hit() { EventManager.OnPlayerHit(true, false, Vector3.zero, GameplayData.Player.transform); }

	static void Turbo() { for (int i = 0; i < 3; i++) EventManager.OnTakeTurbo(null); }

	[Fact]
	public void TheLegacyCharacterPlaysTheClipOfEachRaceEvent()
	{
		StartRace(0);
		PlayerLegacyAnimation legacy = GameplayData.Player.GetComponent<PlayerLegacyAnimation>();
		Animation anim = legacy.anim;
		Assert.True(anim.IsPlaying("Run"));
		EventManager.OnAddCombo(1);
		Assert.True(anim.IsPlaying("SlipSteam"));
		Hit();
		Assert.True(anim.IsPlaying("Hit"));
		// Back to running once the hit clip is over.
		Engine.Run(anim.GetClip("Hit").length + 0.1f);
		Assert.True(anim.IsPlaying("Run"));
		Turbo();
		Assert.True(anim.IsPlaying("Turbo"));
		Assert.Equal(legacy.turboSpeed, anim["Turbo"].speed);
		while (GameplayData.IsTurboEnabled) Engine.Frame(1f / 60f);
		Assert.True(anim.IsPlaying("Run"));
		EventManager.OnJumpStart();
		Assert.True(anim.IsPlaying("Jump"));
		EventManager.OnJumpEnd();
		Assert.True(anim.IsPlaying("SlipSteam"));

		// Coming back to the app freezes the clip until the countdown ends.
		Engine.Broadcast("OnApplicationPause", false);
		Assert.Equal(0f, anim["SlipSteam"].speed);
		Engine.Run(2.1f);
		Assert.Equal(legacy.slipSteamSpeed, anim["SlipSteam"].speed);

		// Time out slows the clip down, then the character dies.
		while (GameplayData.GameplayState == Gameplay.State.Racing) Engine.Frame(1f / 60f);
		Assert.True(anim.IsPlaying("TimeOut"));
		Engine.Frame(1f / 60f);
		Assert.InRange(anim["TimeOut"].speed, legacy.timeOutSpeedEnd, legacy.timeOutSpeedStart - 0.01f);
		Engine.Run(2.5f);
		Assert.True(anim["TimeOut"].speed <= legacy.timeOutSpeedEnd);
		while (GameplayData.GameplayState != Gameplay.State.Dead) Engine.Frame(1f / 60f);
		Assert.True(anim.IsPlaying("Dead"));
	}

	[Fact]
	public void TheMecanimCharacterSetsOneConditionAtATime()
	{
		StartRace(1);
		Animator anim = GameplayData.Player.GetComponent<PlayerMecanimAnimation>().anim;
		Assert.True(anim.GetBool("run"));
		Hit();
		Assert.True(anim.GetBool("hit"));
		Assert.False(anim.GetBool("run"));
		Engine.Run(anim.GetCurrentAnimatorStateInfo(0).length + 0.1f);
		Assert.True(anim.GetBool("run"));
		Assert.False(anim.GetBool("hit"));
		Turbo();
		Assert.True(anim.GetBool("turbo"));

		Engine.Broadcast("OnApplicationPause", false);
		Assert.Equal(0f, anim.speed);
		Engine.Run(2.1f);
		Assert.Equal(1f, anim.speed);

		while (GameplayData.GameplayState == Gameplay.State.Racing) Engine.Frame(1f / 60f);
		Assert.True(anim.GetBool("timeOut"));
		Assert.False(anim.GetBool("run") || anim.GetBool("turbo"));
		Engine.Run(2.5f);
		Assert.True(anim.speed <= 0.5f);
		while (GameplayData.GameplayState != Gameplay.State.Dead) Engine.Frame(1f / 60f);
		Assert.True(anim.GetBool("dead"));
		Assert.Equal(1f, anim.speed);
	}

	[Fact]
	public void LightsBlinkAndWheelsTurnInTheSelectionAndInTheRace()
	{
		SavedPrefs("int Player_0=1", "int TutorialDone=1");
		StartGame();
		// The group lights one lamp at a time, the next one each flash.
		MeshRenderer[] lamps = Object.FindObjectOfType<FlashingLightsGroup>().renderers;
		int Lit() { return System.Array.FindIndex(lamps, l => l.enabled); }
		for (int i = 0; i < lamps.Length; i++)
		{
			int lit = Lit();
			for (int f = 0; f < 12 && Lit() == lit; f++) Engine.Frame(1f / 60f);
			Assert.Equal((lit + 1) % lamps.Length, Lit());
			Assert.Single(lamps, l => l.enabled);
		}

		Transform wheel = Object.FindObjectOfType<WheelSelection>().transform;
		Quaternion r = wheel.rotation;
		Engine.Run(0.1f);
		Assert.True(Quaternion.Angle(r, wheel.rotation) > 1);

		Click("BttPlay");
		Engine.Run(3);
		wheel = GameplayData.Player.GetComponentInChildren<WheelGameplay>().transform;
		r = wheel.rotation;
		Engine.Run(0.1f);
		Assert.True(Quaternion.Angle(r, wheel.rotation) > 1);
		// The track's beacons blink.
		Renderer beacon = Object.FindObjectOfType<FlashingLights>().GetComponent<MeshRenderer>();
		Assert.InRange(Toggles(beacon, 0.6f), 3, 4);
	}

	static int Toggles(Renderer r, float seconds)
	{
		int n = 0;
		for (bool on = r.enabled; seconds > 0; seconds -= 1f / 60f, on = r.enabled)
		{
			Engine.Frame(1f / 60f);
			if (r.enabled != on) n++;
		}
		return n;
	}

	[Fact]
	public void TheBossTextFloatsOverTheBoss()
	{
		StartRace(0);
		PoolObj boss = EventManager.OnAskForFreeObj(PoolObjType.Boss).Obj;
		// As the spawner brings it: placed ahead, activated, then announced.
		boss.Obj.transform.position = GameplayData.Player.transform.position + new Vector3(0, 0, 40);
		boss.Obj.SetActive(true);
		EventManager.OnSpawnFreeObj(boss);
		EventManager.OnSpawnBoss(Lane.Left, boss.Obj.GetComponent<Boss>());
		BossFloatingText text = Object.FindObjectOfType<BossFloatingText>();
		for (int i = 0; i < 2; i++)
		{
			Engine.Run(0.5f);
			Vector3 seen = text.worldCamera.WorldToViewportPoint(boss.Obj.transform.position);
			Vector3 label = text.uiCamera.WorldToViewportPoint(text.transform.position);
			Assert.Equal(seen.x, label.x, 3);
			Assert.InRange(label.y, seen.y + 0.01f, 1);
		}
		// It has followed the boss to the left lane.
		Assert.True(text.transform.position.x < 0);
	}

	// Unloading the scene destroys its objects: none may stay behind as a handler of the game's static events, where
	// the next event would run it on a destroyed object.
	[Fact]
	public void TheSceneLeavesNoHandlerOnTheGameEventsOnceUnloaded()
	{
		StartRace(0);
		Engine.Reset();
		List<string> left = new List<string>();
		foreach (System.Type t in new[] { typeof(EventManager), typeof(AlleTro.Bridge) })
			foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
				if (f.GetValue(null) is System.Delegate d)
					left.AddRange(d.GetInvocationList().Where(h => h.Target is Object o && o == null).Select(h => f.Name + ": " + h.Method.DeclaringType.Name));
		Assert.Empty(left);
	}
}
