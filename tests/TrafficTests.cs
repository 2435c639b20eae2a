/*
 * Runs races and follows what the spawner lays through the SpawnFreeObj and ReleaseObj events,
 * keeping a list of what is on the road. StartRace can swap in the test's own spawn kinds through
 * OnInitializeSpawn, and it sets the SpawnManager's distance ahead and lane-change odds before
 * Play. Next steers the player with taps into an object's lane, so hits, pickups and ramps come
 * about through the game's own movement. The tests then read game data, UI texts, rigidbody speeds
 * and events. Until advances frames at 60 a second with a cap and fails the test if its condition
 * never holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityHost;
using Xunit;

// Traffic and pickups: what the spawner lays on the road and what running into it does.
public class TrafficTests : GameTest
{
	/// <summary>
	/// Looked up on each access, since each test starts a new game.
	/// </summary>
	static Player Racer { get { return GameplayData.Player; } }
	static SpawnManager Spawner { get { return UnityEngine.Object.FindObjectOfType<SpawnManager>(); } }
	/// <summary>
	/// Kept in step by the handlers added in StartRace: added when laid, removed when released, so
	/// it holds what is on the road now.
	/// </summary>
	readonly List<PoolObj> laid = new List<PoolObj>();

	// A returning player starts a race, not the day's first and with the boss's odds spent, so no boss comes; given
	// kinds, the spawner lays only those, ahead meters in front of the player.
	void StartRace(float ahead, params SpawnObj[] kinds)
	{
		SavedPrefs(ReturningRacer);
		StartGame();
		EventManager.SpawnFreeObj += (s, e) => laid.Add(e.Obj);
		EventManager.ReleaseObj += (s, e) => laid.Remove(e.Obj);
		// With no kinds given, the game's own spawn list stays.
		if (kinds.Length > 0) EventManager.OnInitializeSpawn(kinds.ToList());
		Spawner.distAhead = ahead;
		// Odds of 0 stop the spawner from asking for random lane changes until a test raises them.
		Spawner.changeLaneOdds = 0;
		Click("BttPlay");
		Engine.Run(2.1f);
	}

	static SpawnObj Kind(PoolObjType type, int amount = 1, float spacing = 5)
	{
		// Equal minimum and maximum distances make objects come exactly spacing meters apart.
		return new SpawnObj { type = type, amount = amount, distMin = spacing, distMax = spacing };
	}

	static void Until(Func<bool> done, float seconds = 10)
	{
		// Runs at most seconds × 60 frames of 1/60 second, so 10 seconds is 600 frames, and stops
		// early once done.
		for (int n = (int)(seconds * 60); n > 0 && !done(); n--) Engine.Frame(1f / 60f);
		Assert.True(done());
	}

	// Waits for the next object of a kind on the road and steers the player into its lane.
	GameObject Next(PoolObjType type)
	{
		// The first laid object of the type is the target. Lanes sit at x -3, 0 and 3, so at most
		// two taps, each waited out, bring the player within a meter of it, for example from -3 to
		// 3.
		Until(() => laid.Exists(p => p.Type == type));
		GameObject o = laid.Find(p => p.Type == type).Obj;
		for (int i = 0; i < 2 && Mathf.Abs(Racer.transform.position.x - o.transform.position.x) > 1; i++)
		{
			// Tap(true) moves a lane left, toward a smaller x.
			Tap(o.transform.position.x < Racer.transform.position.x);
			Until(() => !Racer.IsChangingLane(), 2);
		}
		return o;
	}

	/// <summary>
	/// Positive while the object is in front of the player along the road.
	/// </summary>
	static float Ahead(GameObject o) { return o.transform.position.z - Racer.transform.position.z; }

	[Fact]
	public void TrafficIsLaidAheadInTheLanesRunsForwardAndIsGivenBackBehind()
	{
		StartRace(60);
		List<Vector3> placed = new List<Vector3>();
		// The player's z is taken off, so each recorded z is the distance ahead at the moment the
		// object is laid.
		EventManager.SpawnFreeObj += (s, e) => placed.Add(e.Obj.Obj.transform.position - Racer.transform.position.z * Vector3.forward);
		Dictionary<PoolObj, float> lastSeen = new Dictionary<PoolObj, float>();
		HashSet<PoolObjType> cruising = new HashSet<PoolObjType>();
		// For 12 seconds, each frame notes how far ahead each car kind is, and whether it runs
		// within 1 of its cruising speed: 20.5 for Opponent, 10.5 for the other kinds up to
		// Opponent_Slow.
		for (int n = 0; n < 12 * 60; n++)
		{
			Engine.Frame(1f / 60f);
			foreach (PoolObj p in laid.Where(p => p.Type <= PoolObjType.Opponent_Slow))
			{
				lastSeen[p] = Ahead(p.Obj);
				if (Mathf.Abs(p.Obj.GetComponent<Rigidbody>().velocity.z - (p.Type == PoolObjType.Opponent ? 20.5f : 10.5f)) < 1) cruising.Add(p.Type);
			}
		}

		// Everything is laid 60 meters ahead, which is distAhead, and across all three lanes, and
		// both speeds are seen.
		Assert.All(placed, p => Assert.Equal(60, p.z, 1));
		Assert.Equal(3, placed.Select(p => p.x).Distinct().Count());
		Assert.All(placed, p => Assert.Contains(p.x, new[] { -3f, 0f, 3f }));
		Assert.Equal(2, cruising.Count);
		// Given back once 20 meters behind (or, blown up, once past the road ahead); never while on the road.
		List<float> gone = lastSeen.Where(s => !laid.Contains(s.Key)).Select(s => s.Value).ToList();
		Assert.Contains(gone, z => z < -19);
		Assert.All(gone, z => Assert.True(z > -20.5f && z < -19 || z > 119));
		// Whatever is still laid is active and not marked free, and ending the race releases all
		// of it.
		Assert.All(laid, p => Assert.True(p.Obj.activeSelf && !p.Free));
		Assert.Contains(GameScene.Show(), l => l.StartsWith("opponent "));

		EventManager.OnEndRace();
		Assert.Empty(laid);
	}

	[Fact]
	public void OpponentsTakeRandomLaneChangesOnlyWithinTheSpawnersDistanceRange()
	{
		StartRace(100, Kind(PoolObjType.Opponent, 5, 30));
		// Each car laid passes the range on to those on the road.
		Spawner.changeLaneDistMin = 45;
		Spawner.changeLaneDistMax = 65;
		// Cars laid 30 meters apart from 100 meters ahead leave at least one beyond 65 meters
		// after 5.5 seconds.
		Engine.Run(5.5f);
		List<Opponent> all = laid.Select(p => p.Obj.GetComponent<Opponent>()).ToList();
		Dictionary<Opponent, float> at = all.ToDictionary(o => o, o => Ahead(o.gameObject));
		Dictionary<Opponent, Lane> lanes = all.ToDictionary(o => o, o => o.CurrentLane);
		Assert.Contains(at.Values, z => z > 65);
		// One random change is asked for in each lane. Two seconds later, only cars that were 45
		// to 65 meters ahead have moved or are moving.
		foreach (Lane lane in new[] { Lane.Left, Lane.Middle, Lane.Right }) EventManager.OnOpponentRandomChangeLane(lane);
		Engine.Run(2);

		List<Opponent> moved = all.Where(o => o.CurrentLane != lanes[o] || o.IsChangingLane()).ToList();
		Assert.NotEmpty(moved);
		Assert.All(moved, o => Assert.InRange(at[o], 45, 65));

		// The spawner asks for one at its own pace and odds.
		int asked = 0;
		EventManager.OpponentRandomChangeLane += (s, e) => asked++;
		// With odds of 100 and a fixed 0.5 second interval, a 2.3 second window after 3.05 seconds
		// of settling holds 2.3 / 0.5 = 4.6, so four or five asks.
		Spawner.changeLaneOdds = 100;
		Spawner.changeLaneTimeMin = Spawner.changeLaneTimeMax = 0.5f;
		Engine.Run(3.05f);
		asked = 0;
		Engine.Run(2.3f);
		Assert.InRange(asked, 4, 5);
	}

	[Fact]
	public void ACarBehindSlowTrafficMovesToAnotherLane()
	{
		StartRace(90, Kind(PoolObjType.Opponent));
		Until(() => laid.Count > 0);
		Opponent car = laid[0].Obj.GetComponent<Opponent>();
		Engine.Run(3);
		// A range of 0 to 200 lets any car ahead change lanes, and then a slow car is laid.
		Spawner.changeLaneDistMin = 0;
		Spawner.changeLaneDistMax = 200;
		EventManager.OnInitializeSpawn(new List<SpawnObj> { Kind(PoolObjType.Opponent_Slow) });
		Until(() => laid.Count > 1);
		Opponent slow = laid[1].Obj.GetComponent<Opponent>();
		Lane lane = slow.CurrentLane;
		// A random lane change puts the car behind it, in its lane.
		EventManager.OnOpponentRandomChangeLane(lane);
		// The car first moves into the slow car's lane, then leaves it while still more than 3
		// meters behind.
		Until(() => car.CurrentLane == lane, 3);
		Until(() => car.CurrentLane != lane, 3);
		Assert.True(car.transform.position.z < slow.transform.position.z - 3);
	}

	[Fact]
	public void RunningInAnOpponentsSlipstreamAddsAComboAndHittingItFromBehindEndsIt()
	{
		StartRace(90, Kind(PoolObjType.Opponent));
		GameObject car = Next(PoolObjType.Opponent);
		Transform marker = car.GetComponentInChildren<ItemSlipsteam>().transform;
		// Running in the car's slipstream adds a combo. After 0.3 seconds the UI shows x1 and
		// COMBO +20, and the slipstream marker's x scale is 0.
		Until(() => GameplayData.ComboAmount > 0);
		Engine.Run(0.3f);
		Assert.Equal("x1", Text("ComboNumber"));
		Assert.Equal("COMBO +20", Text("AddScore"));
		Assert.Equal(0, marker.localScale.x);

		bool backHit = false;
		EventManager.OpponentHit += (s, e) => backHit = e.BackHit;
		Lane lane = Racer.CurrentLane;
		int combo = 0;
		// Up to 300 frames, 5 seconds, until the player hits the car from behind. combo keeps the
		// value from the frame before the hit: 1 then, and 0 after.
		for (int n = 0; n < 300 && !backHit; n++)
		{
			combo = GameplayData.ComboAmount;
			Engine.Frame(1f / 60f);
		}
		Assert.True(backHit);
		Assert.Equal(1, combo);
		Assert.Equal(0, GameplayData.ComboAmount);
		// The hit leaves the player slower than the car and the marker's material inactive. Two
		// seconds after the player's lane has changed, it is active again.
		Assert.True(Racer.GetComponent<Rigidbody>().velocity.z < car.GetComponent<Rigidbody>().velocity.z);
		Assert.Equal("slipstream_inactive", marker.GetComponent<MeshRenderer>().material.name);
		Until(() => Racer.CurrentLane != lane, 2);
		Engine.Run(2);
		Assert.Equal("slipstream_active", marker.GetComponent<MeshRenderer>().material.name);
	}

	// While the player has combos, opponents allowed to shoot fire every two seconds, only with shots enabled.
	[Theory]
	[InlineData(GameShots.Enable)]
	[InlineData(GameShots.Disable)]
	public void OpponentsShootAtAPlayerWithCombosWhenShotsAreEnabled(GameShots shots)
	{
		StartRace(60, Kind(PoolObjType.Opponent, 3));
		GameplayData.Shots = shots;
		int fired = 0;
		EventManager.OpponentShot += (s, e) => fired++;
		// One combo and 4 seconds give room for two of the two-second shots.
		EventManager.OnAddCombo(1);
		Engine.Run(4);
		Assert.Equal(shots == GameShots.Enable, fired > 0);
	}

	[Fact]
	public void EveryFifthComboAddsExtraTimeAndCombosStopAtTheMaximum()
	{
		StartRace(90, Kind(PoolObjType.Coin, 0));
		// end is the checkpoint time at the start. Four combos leave it as it is, and the fifth
		// adds 2 and shows EXTRA TIME +2.
		float end = GameplayData.CheckpointTime;
		for (int i = 0; i < 4; i++) EventManager.OnAddCombo(1);
		Assert.Equal(end, GameplayData.CheckpointTime);
		EventManager.OnAddCombo(1);
		Assert.Equal(end + 2, GameplayData.CheckpointTime);
		Engine.Run(0.1f);
		Assert.Equal("EXTRA TIME +2", Text("AddTime"));
		Assert.Equal("x5", Text("ComboNumber"));

		// A single call adding 20 stops the combo count at 10 and adds no further time.
		EventManager.OnAddCombo(20);
		Assert.Equal(10, GameplayData.ComboAmount);
		Assert.Equal(end + 2, GameplayData.CheckpointTime);
	}

	[Fact]
	public void ASideHitPushesAnOpponentAsideOrIntoTheRailAtTheEdgeWithoutSlowingThePlayer()
	{
		StartRace(90, Kind(PoolObjType.Opponent, 6, 8));
		Func<PoolObj, bool> inMiddle = p => p.Obj.GetComponent<Opponent>().CurrentLane == Lane.Middle;
		// Six cars 8 meters apart; waits up to 30 seconds for one in the middle lane and one
		// outside it.
		Until(() => laid.Exists(p => inMiddle(p)) && laid.Exists(p => !inMiddle(p)), 30);
		Engine.Run(1);
		List<OpponentExplosionEventArgs> blown = new List<OpponentExplosionEventArgs>();
		EventManager.OpponentExplosion += (s, e) => blown.Add(e);

		// From the left onto one in the middle: it is pushed toward the right lane.
		Opponent middle = laid.First(p => p.Obj.GetComponent<Opponent>().CurrentLane == Lane.Middle).Obj.GetComponent<Opponent>();
		// Put 1.45 meters left of the middle car: within 0.1 seconds it is moving right without
		// exploding, and the player keeps above 25.
		Racer.transform.position = middle.transform.position + new Vector3(-1.45f, 0, 0);
		Engine.Run(0.1f);
		Assert.Empty(blown);
		Assert.True(middle.IsChangingLane() && middle.GetComponent<Rigidbody>().velocity.x > 0);
		Assert.True(Racer.GetComponent<Rigidbody>().velocity.z > 25);

		// From the inside onto one in an edge lane: it is blown into the rail.
		Opponent edge = laid.First(p => p.Obj.GetComponent<Opponent>().CurrentLane != Lane.Middle && p.Obj != middle.gameObject).Obj.GetComponent<Opponent>();
		// Put 1.2 meters on the road's inner side of the edge car, the side opposite the sign of
		// its x. The car explodes and adds 50 explosion meters.
		Racer.transform.position = edge.transform.position - new Vector3(Mathf.Sign(edge.transform.position.x) * 1.2f, 0, 0);
		Engine.Run(0.1f);
		Assert.Contains(blown, e => e.MyTransform == edge.transform && e.OtherIsPlayer);
		Assert.Equal(50, GameplayData.ExplosionsMeters);
		Assert.True(Racer.GetComponent<Rigidbody>().velocity.z > 25);
	}

	[Fact]
	public void ThreeTurboItemsTurnTheTurboOnForItsDuration()
	{
		StartRace(90, Kind(PoolObjType.Turbo));
		int taken = 0;
		EventManager.TakeTurbo += (s, e) => taken++;
		// TurboAmount counts 1, then 2, then back to 0 on the third item (i % 3), which is the one
		// that turns the turbo on.
		for (int i = 1; i <= 3; i++)
		{
			Assert.False(GameplayData.IsTurboEnabled);
			Next(PoolObjType.Turbo);
			Until(() => taken == i);
			Assert.Equal(i % 3, GameplayData.TurboAmount);
		}
		Assert.True(GameplayData.IsTurboEnabled);
		GameObject bar = Find("TurboBar");
		Assert.True(bar.activeSelf);
		// The turbo starts with 100 meters. It is still on at 2.8 seconds with speed over 38, and
		// off by 3.1 seconds with its bar hidden.
		Assert.Equal(100, GameplayData.TurboMeters);
		Engine.Run(2.8f);
		Assert.True(GameplayData.IsTurboEnabled);
		Assert.True(Racer.GetComponent<Rigidbody>().velocity.z > 38);
		Engine.Run(0.3f);
		Assert.False(GameplayData.IsTurboEnabled);
		Assert.False(bar.activeSelf);
	}

	[Fact]
	public void WithTurboOnRunningIntoAnOpponentBlowsItUpForExplosionMeters()
	{
		StartRace(90, Kind(PoolObjType.Opponent));
		GameObject car = Next(PoolObjType.Opponent);
		// The turbo goes on once the car is under 25 meters ahead, so the player reaches it within
		// 2 seconds.
		Until(() => Ahead(car) < 25);
		EventManager.OnEnableTurbo();
		bool blown = false;
		EventManager.OpponentExplosion += (s, e) => blown = e.OtherIsPlayer;
		Until(() => blown, 2);
		Engine.Run(0.1f);
		// The explosion shows +50, adds 50 explosion meters and disables the car's collider, and
		// the player keeps above 30.
		Assert.Equal("+50", Text("AddScore"));
		Assert.Equal(50, GameplayData.ExplosionsMeters);
		Assert.False(car.GetComponent<BoxCollider>().enabled);
		Assert.True(Racer.GetComponent<Rigidbody>().velocity.z > 30);
	}

	[Fact]
	public void CoinsTakenAreCountedAndSavedAtTheRaceEnd()
	{
		StartRace(90, Kind(PoolObjType.Coin));
		// Two coins are taken one after the other. The count shows 2 and is saved to the database
		// at the dead end.
		for (int i = 0; i < 2; i++)
		{
			Next(PoolObjType.Coin);
			Until(() => GameplayData.Coins > i);
		}
		Engine.Run(0.1f);
		Assert.Equal("2", Text("GameplayCoins"));
		EventManager.OnDeadEnd();
		Assert.Equal(2, Database.LoadCoins());
	}

	[Fact]
	public void ARampLiftsAndJumpsThePlayerWithFullCombosAndImmunityAndLandsIt()
	{
		StartRace(90, Kind(PoolObjType.Ramp));
		Next(PoolObjType.Ramp);
		// Leaving the ground sets combos to the full 10 and turns immunity on. Above 2 meters the
		// shadow is hidden, and landing at a height of exactly 0 within 5 seconds shows it again.
		Until(() => Racer.transform.position.y > 0);
		Assert.Equal(10, GameplayData.ComboAmount);
		Assert.True(GameplayData.IsImmuneEnabled);
		Until(() => Racer.transform.position.y > 2);
		Engine.Run(0.1f);
		Assert.False(Racer.transform.Find("Shadow").gameObject.activeSelf);
		Until(() => Racer.transform.position.y == 0, 5);
		Assert.True(Racer.transform.Find("Shadow").gameObject.activeSelf);
	}
}
