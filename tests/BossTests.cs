using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityHost;
using Xunit;

// The boss event: near, prepare, begin, chase, won or escaped.
public class BossTests : GameTest
{
	const string LaterToday = "string NewDayTime=9223372036854775807";
	readonly List<string> events = new List<string>();
	Boss boss;
	float readyGap;
	PoolObj reductive;

	static Player Racer { get { return GameplayData.Player; } }
	static BossData Settings { get { return CoreConfig.Instance.boss; } }
	float Gap { get { return boss.GetBackPos().z - Racer.GetFrontPos().z; } }
	float ClockLeft { get { return GameplayData.CheckpointTime - GameplayData.RaceTime; } }
	static float Speed(Component c) { return c.GetComponent<Rigidbody>().velocity.z; }

	// A returning player with the tutorial done races; the boss's place is 60 meters on, near from 30 meters before.
	void StartRace(Action<BossData> set = null, params string[] prefs)
	{
		SavedPrefs(new[] { "int Player_0=1", "int TutorialDone=1", "string FirstInstalation=False" }.Concat(prefs).ToArray());
		StartGame();
		Settings.BossDistToEventMin = Settings.BossDistToEventMax = 60;
		Settings.BossNearDistMin = Settings.BossNearDistMax = 30;
		if (set != null) set(Settings);
		EventManager.InitBoss += (s, e) => events.Add("init");
		EventManager.NearBeginBoss += (s, e) => events.Add("near");
		EventManager.PrepareBoss += (s, e) => events.Add("prepare");
		EventManager.BeginBoss += (s, e) => events.Add("begin");
		EventManager.SpawnBoss += (s, e) => boss = e.Boss;
		EventManager.BossReady += (s, e) => { events.Add("ready"); readyGap = Gap; };
		EventManager.SpawnReductive += (s, e) => reductive = reductive ?? e.PoolObj;
		EventManager.EndBoss += (s, e) => events.Add(e.Success ? "won" : "lost");
		Click("BttPlay");
		Engine.Run(2.1f);
	}

	static void RunUntil(Func<bool> done)
	{
		for (int n = 0; n < 6000 && !done(); n++) Engine.Frame(1f / 60f);
		Assert.True(done());
	}

	void RunUntil(string ev) { RunUntil(() => events.Contains(ev)); }

	[Fact]
	public void TheDaysFirstRaceAnnouncesPreparesAndBeginsTheBossThatRunsAheadUntilClose()
	{
		StartRace(b => { b.BossDistToEventMin = b.BossDistToEventMax = 300; b.BossNearDistMin = b.BossNearDistMax = 100; });
		Assert.Equal(new[] { "init" }, events);
		RunUntil("near");
		Assert.InRange(Racer.transform.position.z, 199, 201);
		Engine.Run(0.2f);
		Assert.Equal("BOSS IS NEAR", Text("NearEvent"));
		Assert.InRange(GameplayData.DistToBeginEvent - int.Parse(Text("NearEventMeters")), -7, 0);

		RunUntil("prepare");
		Assert.InRange(Racer.transform.position.z, 300, 301);
		float prepared = GameplayData.RaceTime;
		Engine.Run(1.5f);
		Assert.Equal("2", Text("PrepareTimerBossAmount"));
		IEnumerable<string> traffic = GameScene.Show().Where(l => l.StartsWith("opponent"));
		Assert.NotEmpty(traffic);
		Assert.All(traffic, l => Assert.True(float.Parse(l.Split(' ')[2]) > 1));

		RunUntil("begin");
		Assert.Equal(3f, GameplayData.RaceTime - prepared, 1);
		Engine.Frame(1f / 60f);
		Assert.Equal("GO!", Text("PrepareTimerBossAmount"));
		Assert.True(Find("GroupBossTime").activeInHierarchy);
		Assert.Equal(boss.CurrentLane.Pos, boss.transform.position.x);
		Assert.InRange(boss.transform.position.z - Racer.transform.position.z, 59, 61);
		Assert.Contains(GameScene.Show(), l => l.StartsWith("boss "));
		Engine.Run(1);
		Assert.True(Speed(boss) < Speed(Racer) - 5);

		RunUntil("ready");
		Assert.InRange(readyGap, 19, 20);
		Assert.Equal(1.5f * readyGap, GameplayData.BossLoseDistance, 2);
		Engine.Run(2);
		Assert.InRange(Speed(boss), GameplayData.SpeedNormalPlayer - 0.5f, GameplayData.SpeedNormalPlayer + 1);
		Assert.Equal(Settings.BossDuration - 2, GameplayData.EventTimeLeft, 1);
	}

	[Fact]
	public void CatchingTheBossInTimeDefeatsItForItsCoinsAndTime()
	{
		StartRace();
		int taken = 0;
		EventManager.TakeCoin += (s, e) => taken++;
		RunUntil("ready");
		taken = 0;
		int coins = GameplayData.Coins;
		float left = ClockLeft;
		EventManager.OnEnableTurbo();
		RunUntil("won");
		Assert.InRange(Gap, -1, 0);
		Assert.DoesNotContain(GameScene.Show(), l => l.StartsWith("reductive"));
		Assert.Equal("BOSS DEFEATED", Text("BossDefeated"));
		Assert.Equal(coins + taken + Settings.BossCoinsReward, GameplayData.Coins);
		Assert.Equal(left + Settings.BossTimeReward, ClockLeft, 1);
		Engine.Run(0.5f);
		Assert.False(boss.GetComponent<BoxCollider>().enabled);
		Assert.True(boss.transform.position.y > 1);
		// The blast throws the boss forward, past the player.
		Assert.True(Speed(boss) > Speed(Racer) + 20);
	}

	// The boss gets away when the time runs out, or when the player, slowed, lets the gap grow to the lose distance.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void LosingTheChaseLetsTheBossEscape(bool timeOut)
	{
		StartRace(b => b.BossDuration = timeOut ? 2 : 30);
		RunUntil("ready");
		float left = ClockLeft, ready = GameplayData.RaceTime;
		if (!timeOut) EventManager.OnTakeReductive(0, false);
		RunUntil("lost");
		if (timeOut) Assert.Equal(2f, GameplayData.RaceTime - ready, 1);
		else Assert.InRange(Gap, GameplayData.BossLoseDistance, GameplayData.BossLoseDistance + 1);
		Assert.Equal("BOSS ESCAPED", Text("BossEscaped"));
		Assert.Equal(left + Settings.BossTimeReward, ClockLeft, 1);
		Engine.Run(2);
		Assert.True(Speed(boss) > Speed(Racer) + 20);
		RunUntil(() => !boss.gameObject.activeSelf);
	}

	[Fact]
	public void AReductiveItemSpeedsThePlayerUpForItsDurationAndOnceTheBossReachedItSlowsItDown()
	{
		StartRace(b => { b.BossReductiveDuration = 1; b.BossChangeReductorOddsMin = b.BossChangeReductorOddsMax = 100; });
		RunUntil("ready");
		reductive.Obj.transform.position = Racer.transform.position + new Vector3(0, 0, 3);
		Engine.Run(0.7f);
		Assert.False(reductive.Obj.activeSelf);
		Assert.True(Speed(Racer) > GameplayData.SpeedNormalPlayer + 4);
		Engine.Run(1.5f);
		Assert.InRange(Speed(Racer), GameplayData.SpeedNormalPlayer - 1, GameplayData.SpeedNormalPlayer + 2);

		// Sure to go for the next one, the boss moves into its lane, touches it first and the player is slowed.
		Transform converted = null;
		EventManager.ConvertReductive += (s, e) => converted = e.MyTransform;
		RunUntil(() => converted != null);
		Assert.Equal(converted.position.x, boss.CurrentLane.Pos);
		converted.position = Racer.transform.position + new Vector3(0, 0, 3);
		Engine.Run(0.7f);
		Assert.True(Speed(Racer) < GameplayData.SpeedNormalPlayer - 4);
	}

	// The boss goes for an item by odds that grow as the gap shrinks: with these settings never at the gap it became
	// ready at (two thirds of the lose distance), always within a third of it.
	[Fact]
	public void TheCloserThePlayerTheSurerTheBossGoesForTheItems()
	{
		StartRace(b => { b.BossChangeReductorOddsMin = -300; b.BossChangeReductorOddsMax = 300; });
		RunUntil("ready");
		PoolObj far = reductive;
		RunUntil(() => far.Obj.transform.position.z < boss.GetFrontPos().z);
		Assert.True(Mathf.Abs(far.Obj.transform.position.x - boss.transform.position.x) > 1.5f);

		// Held 9 meters ahead of the player, the boss goes for the next one.
		reductive = null;
		RunUntil(() =>
		{
			boss.transform.position += (Racer.GetFrontPos().z + 9 - boss.GetBackPos().z) * Vector3.forward;
			return reductive != null && reductive.Obj.transform.position.z < boss.GetFrontPos().z;
		});
		Assert.True(Mathf.Abs(reductive.Obj.transform.position.x - boss.transform.position.x) < 0.5f);
	}

	[Fact]
	public void DyingWhileTheBossIsNearShowsTheMetersLeftToIt()
	{
		StartRace(b => { b.BossDistToEventMin = b.BossDistToEventMax = 3000; b.BossNearDistMin = b.BossNearDistMax = 2990; });
		RunUntil(() => GameplayData.GameplayState == Gameplay.State.Dead);
		Engine.Run(0.5f);
		Assert.True(UIManager.Instance.IsPanelSaveMe());
		Assert.True(Find("SaveMeBossElements").activeInHierarchy);
		Assert.Equal(GameplayData.DistToBeginEvent.ToString(), Text("SaveMeBossAmount"));
		Assert.InRange(GameplayData.DistToBeginEvent, 1, 2990);
	}

	// On a later race of the day the boss comes by its odds, which drop each time it comes; a new day resets them.
	[Theory]
	[InlineData(LaterToday, "100", true, 90)]
	[InlineData(LaterToday, "0", false, 0)]
	[InlineData("string NewDayTime=0", "0", true, 30)]
	public void TheBossComesByItsOddsOnLaterRacesOfTheDay(string day, string odds, bool comes, float oddsAfter)
	{
		StartRace(null, day, "float bossOdds=" + odds);
		Assert.Equal(comes, events.Contains("init"));
		Assert.Equal(oddsAfter, Database.LoadBossOdds(-1));
	}

	// The new day begins at its saved tick: a minute before it the boss waits for its odds, a minute after it comes.
	[Theory]
	[InlineData(60, false)]
	[InlineData(-60, true)]
	public void TheNewDayBeginsAtItsSavedTime(int secondsAhead, bool comes)
	{
		StartRace(null, "string NewDayTime=" + DateTime.Now.AddSeconds(secondsAhead).Ticks, "float bossOdds=0");
		Assert.Equal(comes, events.Contains("init"));
	}
}
