// The scene's configuration and world: the game's settings (three characters, XP levels, products, race and boss
// settings), the managers, the characters, the pools' prefabs, the track blocks, the selection scenery and the
// spreadsheet data.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class GameScene
{
	/// <summary>
	/// Builds the Config object and fills its CoreConfig, AppEventHandlerData and XPSystem
	/// components in place. The lists and arrays are created before AddCharacter runs, because it
	/// appends to core.players and writes into data.PlayerProducts.
	/// </summary>
	static void BuildConfig()
	{
		GameObject config = Obj("Config", null, typeof(CoreConfig), typeof(AppEventHandlerData), typeof(AppEventHandler), typeof(Database), typeof(XPSystem));
		CoreConfig core = config.GetComponent<CoreConfig>();
		core.players = new List<CoreConfig.PlayerData>();
		core.checkpointTimes = new List<float> { 20, 10 };
		core.speedTraffic = 20;
		core.speedSlowTraffic = 10;
		core.immuneDuration = 2;
		core.turbosToEnable = 3;
		core.themeIni = ThemeId.Theme0;
		core.themeChangeTimeMin = 40;
		core.themeChangeTimeMax = 80;
		core.accelPlayerFw = 20;
		core.accelPlayerBw = -30;
		core.accelOpponentFw = 15;
		core.accelOpponentBw = -20;
		core.superAccelOpponentFw_GameDirectionBW = 40;
		core.metersFactor = 1;
		core.addMetersTurbo = 100;
		core.addTimeSaveMe = 10;
		core.addTimeCombos = 2;
		core.numCombosAddTime = 5;
		core.addMetersExplosion = 50;
		core.addMetersCombo = 20;
		core.gameDirection = GameDirection.Forward;
		core.gameStaticType = GameStaticType.Normal;
		core.playersCategory = GameCategory.Vehicle;
		core.gameShots = GameShots.Enable;
		core.distSlipsteam = 10;
		core.maxCombos = 10;
		core.gameDaytime = GameDaytime.Day;
		core.gameEnvironment = GameEnvironment.Land;
		core.boss = new BossData
		{
			// Odds in percent; the boss is near this many meters before its place, this many meters from the start
			BossPriority = 1, BossOdds = 30, BossOddsDec = 10, BossNearDistMin = 150, BossNearDistMax = 200,
			BossDistToEventMin = 400, BossDistToEventMax = 500, BossDuration = 30, BossDistToPlayer = 20,
			BossApproachingSpeedDec = 0.3f, BossChangeReductorOddsMin = 20, BossChangeReductorOddsMax = 80,
			BossReductiveDuration = 5, BossReductiveSpeedInc = 8, BossReductiveSpeedDec = -8, BossCoinsReward = 100,
			BossTimeReward = 10
		};

		AppEventHandlerData data = config.GetComponent<AppEventHandlerData>();
		data.BundleId = "com.game.racing";
		data.BundleVersion = "1.0";
		data.LeaderboardId = "leaderboard_distance";
		data.Achievements = new[] { "achievement_1000m", "achievement_5000m", "achievement_10000m" };
		data.AchievementPoints = new[] { 1000, 5000, 10000 };
		// There is one slot per character, and AddCharacter writes slot n. So n must stay within 0
		// to 2, and a fourth character needs a longer array.
		data.PlayerProducts = new AppEventHandlerData.Product[3];
		// AppEventHandler matches incoming purchase and refund ids against these two product ids
		// before it tries the character products.
		data.noAdsProduct = new AppEventHandlerData.Product { prize = AppEventHandlerData.PrizeType.Euros, productId = "com.game.racing.noads" };
		data.unlockAllProduct = new AppEventHandlerData.Product { prize = AppEventHandlerData.PrizeType.Euros, productId = "com.game.racing.unlockall" };

		// One free character, one for coins once its XP level is reached, one for money.
		AddCharacter(core, data, 0, AppEventHandlerData.PrizeType.Coins, 0, 30, 2);
		// The calls run in order 0, 1, 2, so each character's index in core.players equals n.
		// Character 1 costs 2000 coins. Character 2 is priced in money, and AppEventHandler maps
		// only money products to characters, so its product id is the only one a store purchase
		// unlocks.
		AddCharacter(core, data, 1, AppEventHandlerData.PrizeType.Coins, 2000, 34, 3);
		AddCharacter(core, data, 2, AppEventHandlerData.PrizeType.Euros, 0, 38, 4);

		// Thresholds rise from 0 to 15000 and this list replaces whatever the inspector held. Two
		// of the six levels give a Player reward rather than coins.
		config.GetComponent<XPSystem>().xpLevels = new List<XPLevel>
		{
			new XPLevel(0, XPLevel.Reward.Type.None, 0),
			new XPLevel(1000, XPLevel.Reward.Type.Coins, 500),
			new XPLevel(3000, XPLevel.Reward.Type.Player, 1),
			new XPLevel(6000, XPLevel.Reward.Type.Coins, 1000),
			new XPLevel(10000, XPLevel.Reward.Type.Player, 2),
			new XPLevel(15000, XPLevel.Reward.Type.Coins, 2000)
		};
	}

	/// <summary>
	/// Derives a character's stats from its index n and base speed, builds a physics-driven
	/// gameplay object and a separate selection object, adds the data to core.players and writes
	/// its store product into slot n. For n = 1 and speed 34 this gives top speed 44, turbo gain
	/// 11, combo gain 6 and hit loss 9.
	/// </summary>
	static void AddCharacter(CoreConfig core, AppEventHandlerData data, int n, AppEventHandlerData.PrizeType prize, int coins, float speed, int maxLevel)
	{
		CoreConfig.PlayerData p = new CoreConfig.PlayerData();
		p.iniGameplayPosition = new Vector3(0, 0, 0);
		// Spaces the characters 4 units apart, centred on the middle one: x is -4, 0 and 4 for n =
		// 0, 1 and 2.
		p.iniSelectionPosition = new Vector3((n - 1) * 4, 0, 0);
		p.speed.speedPlayer = speed;
		p.speed.speedPlayerInc = 1;
		p.speed.speedPlayerMax = speed + 10;
		p.speed.speedPlayerMaxInc = 1;
		p.turbo.turboSpeedInc = 10 + n;
		p.turbo.turboSpeedIncInc = 1;
		p.turbo.turboDuration = 3;
		p.turbo.turboDurationInc = 0.5f;
		p.combo.comboSpeedInc = 5 + n;
		p.combo.comboSpeedIncInc = 1;
		p.combo.comboDuration = 2;
		p.combo.comboDurationInc = 0.25f;
		// Hit loss falls with n while turbo and combo gains rise with it. Higher n therefore gains
		// more from turbos and combos and loses less on a hit, and the per-level steps for hits
		// are negative.
		p.hit.hitSpeedDec = 10 - n;
		p.hit.hitSpeedDecInc = -1;
		p.hit.hitDuration = 2;
		p.hit.hitDurationInc = -0.2f;
		// The four upgrade objects are reached through references collected in a temporary array,
		// so the assignment changes the ones inside p. All four stats share one cap of 2, 3 or 4.
		foreach (CoreConfig.Upgrade u in new[] { p.speed.upgrade, p.turbo.upgrade, p.combo.upgrade, p.hit.upgrade }) u.maxUpgradeableLevel = maxLevel;

		p.playerGameplay = Obj("Player" + n, null, typeof(Rigidbody), typeof(BoxCollider), typeof(PlayerVehicle));
		p.playerGameplay.layer = LayerMask.NameToLayer("Player");
		p.playerGameplay.GetComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 3);
		Rigidbody rb = p.playerGameplay.GetComponent<Rigidbody>();
		// With gravity off and height and all rotation frozen, the body moves only across the flat
		// road plane. Its mass of 1000 matches the traffic prefabs made in Character.
		rb.useGravity = false;
		rb.mass = 1000;
		rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
		// The animation components go on this Model child, while the driver scripts sit on the
		// root and hold a reference to them.
		GameObject model = Obj("Model", p.playerGameplay);
		// The second character's model has a Mecanim controller, the others legacy clips.
		if (n == 1) p.playerGameplay.AddComponent<PlayerMecanimAnimation>().anim = model.AddComponent<Animator>();
		else
		{
			// The chained assignment stores the new Animation both in the script's anim field and
			// in the local variable used to add clips. Hit lasts 0.8 seconds and every other clip
			// lasts 1.
			Animation anim = p.playerGameplay.AddComponent<PlayerLegacyAnimation>().anim = model.AddComponent<Animation>();
			foreach (string clip in new[] { "Run", "SlipSteam", "Hit", "Turbo", "TimeOut", "Dead", "Jump" })
				anim.clips.Add(new AnimationClip { name = clip, length = clip == "Hit" ? 0.8f : 1 });
		}
		Obj("Shadow", p.playerGameplay);
		// The wheel is given the root's Rigidbody, not one of its own.
		Obj("Wheel", model, typeof(WheelGameplay)).GetComponent<WheelGameplay>().characterRigidbody = p.playerGameplay.GetComponent<Rigidbody>();

		// The selection copy has no physics, collider or layer; it only holds a Model and a
		// WheelSelection.
		p.playerSelection = Obj("PlayerSelection" + n);
		Obj("Model", p.playerSelection);
		Obj("Wheel", p.playerSelection, typeof(WheelSelection));
		core.players.Add(p);

		// One array instance serves all four upgrade price lists, so changing one entry changes
		// every stat's price. AppEventHandlerData reads prices[level] for the stored level.
		int[] prices = { 100, 250, 500, 1000, 2000 };
		// Product ids end in n + 1, so character 2's id ends in player3.
		data.PlayerProducts[n] = new AppEventHandlerData.Product
		{
			prize = prize, productId = "com.game.racing.player" + (n + 1), coins = coins,
			upgradeSpeedCoins = prices, upgradeTurboCoins = prices, upgradeComboCoins = prices, upgradeHitCoins = prices
		};
	}

	/// <summary>
	/// Creates the camera and the Core object carrying the gameplay, boss, input, lane and tutorial
	/// components, then the pools, selection scenery, sound and spreadsheet objects. The camera
	/// sits 4 up and 8 behind the origin, which is where every character's gameplay position
	/// starts.
	/// </summary>
	static void BuildWorld()
	{
		bossText.worldCamera = Obj("Main Camera", null, typeof(Camera)).GetComponent<Camera>();
		bossText.worldCamera.transform.position = new Vector3(0, 4, -8);
		Obj("Core", null, typeof(Core), typeof(Gameplay), typeof(BossController), typeof(PlayerInput), typeof(SelectionInput), typeof(LaneManager), typeof(Tutorial));
		BuildPools();
		BuildSelection();
		BuildSound();
		BuildSpreadsheet();
	}

	/// <summary>
	/// Builds a pooled prefab with a Rigidbody and BoxCollider placed ahead of the given scripts,
	/// using the player's box size and mass, plus Model and Shadow children. Unlike the player, its
	/// gravity and constraints stay at their defaults.
	/// </summary>
	static GameObject Character(string name, string layer, params Type[] components)
	{
		List<Type> types = new List<Type> { typeof(Rigidbody), typeof(BoxCollider) };
		types.AddRange(components);
		GameObject go = Prefab(name, types.ToArray());
		go.layer = LayerMask.NameToLayer(layer);
		go.GetComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 3);
		go.GetComponent<Rigidbody>().mass = 1000;
		Obj("Model", go);
		Obj("Shadow", go);
		return go;
	}

	static GameObject Trigger(string name, string layer, params Type[] components)
	{
		GameObject go = Prefab(name, components);
		// A null layer keeps the default layer 0. A named layer must exist, because NameToLayer
		// returns -1 for an unknown name.
		go.layer = layer == null ? 0 : LayerMask.NameToLayer(layer);
		// The collider is a trigger, so pickups and ramps report overlaps without blocking the
		// player.
		go.AddComponent<BoxCollider>().isTrigger = true;
		return go;
	}

	static void BuildPools()
	{
		// One opponent prefab feeds both the normal and the slow traffic pools, which differ only
		// in type and count.
		GameObject opponent = Character("Car", "Opponent", typeof(OpponentVehicle));
		ItemSlipsteam marker = Obj("Slipstream", opponent, typeof(MeshRenderer), typeof(ItemSlipsteam)).GetComponent<ItemSlipsteam>();
		// The slipstream marker trails 4 units behind the car.
		marker.transform.localPosition = new Vector3(0, 0, -4);
		marker.activeMaterial = new Material { name = "slipstream_active" };
		marker.inactiveMaterial = new Material { name = "slipstream_inactive" };
		// Each child's name is also used as its tag, so every one of these names must be defined
		// as a tag in the project.
		foreach (string tag in new[] { "IndicatorLeft", "IndicatorRight", "Shot" }) Obj(tag, opponent).tag = tag;
		GameObject boss = Character("Boss", "Boss", typeof(Boss));
		// Each pool is larger than the spawn amount set for it below, for example 8 opponents
		// against 6 and 10 coins against 6. The boss pool holds one and has no spawn entry.
		PoolManager pools = Obj("PoolManager", null, typeof(PoolManager)).GetComponent<PoolManager>();
		pools.poolList = new List<PoolManager.PoolData>
		{
			Pool(PoolObjType.Opponent, opponent, 8),
			Pool(PoolObjType.Opponent_Slow, opponent, 4),
			Pool(PoolObjType.Boss, boss, 1),
			Pool(PoolObjType.Turbo, Trigger("Turbo", null, typeof(TurboTrigger)), 3),
			Pool(PoolObjType.Coin, Trigger("Coin", null, typeof(CoinTrigger)), 10),
			Pool(PoolObjType.Ramp, Trigger("Ramp", "Ramp", typeof(RampTrigger)), 2),
			Pool(PoolObjType.Reductive, Trigger("Reductive", null, typeof(ReductiveTrigger)), 4)
		};
		SpawnManager spawner = Obj("SpawnManager", null, typeof(SpawnManager)).GetComponent<SpawnManager>();
		spawner.spawnList = new List<SpawnObj>
		{
			new SpawnObj { type = PoolObjType.Opponent, amount = 6, distMin = 25, distMax = 50 },
			new SpawnObj { type = PoolObjType.Opponent_Slow, amount = 2, distMin = 80, distMax = 160 },
			new SpawnObj { type = PoolObjType.Turbo, amount = 2, distMin = 60, distMax = 120 },
			new SpawnObj { type = PoolObjType.Coin, amount = 6, distMin = 20, distMax = 40 },
			new SpawnObj { type = PoolObjType.Ramp, amount = 1, distMin = 250, distMax = 400 },
			new SpawnObj { type = PoolObjType.Reductive, amount = 2, distMin = 60, distMax = 100 }
		};

		BlockManager blocks = Obj("BlockManager", null, typeof(BlockManager)).GetComponent<BlockManager>();
		blocks.themeList = new List<BlockManager.ThemeData>();
		// Every ThemeId value gets two track prefabs, added in enum order. BlockManager's theme
		// change steps through themeList by index, so this order matters.
		foreach (ThemeId theme in Enum.GetValues(typeof(ThemeId)))
		{
			BlockManager.ThemeData t = new BlockManager.ThemeData { theme = theme, tracks = new List<BlockManager.ThemeData.TrackData>() };
			for (int i = 0; i < 2; i++)
			{
				GameObject block = Prefab("Block_" + theme + "_" + i);
				Obj("Beacon", block, typeof(MeshRenderer), typeof(FlashingLights));
				// The rails beside the road, that the traffic sees as the road's edge
				foreach (float x in new[] { -5f, 5f })
				{
					GameObject rail = Obj("Rail", block, typeof(BoxCollider));
					rail.layer = LayerMask.NameToLayer("Opponent");
					// A centre z of 50 and a depth of 100 make each rail span the block's whole
					// 100-unit length from its origin.
					rail.GetComponent<BoxCollider>().center = new Vector3(x, 0, 50);
					rail.GetComponent<BoxCollider>().size = new Vector3(1, 2, 100);
				}
				// Three copies of each track are made at load, six per theme. BlockManager makes
				// more on demand when the randomly chosen track has none free.
				t.tracks.Add(new BlockManager.ThemeData.TrackData { prefab = block, amount = 3, length = 100 });
			}
			blocks.themeList.Add(t);
		}
	}

	/// <summary>
	/// Wraps a single prefab and its instance count into a pool entry.
	/// </summary>
	static PoolManager.PoolData Pool(PoolObjType type, GameObject prefab, int amount)
	{
		return new PoolManager.PoolData
		{
			type = type,
			prefabs = new List<PoolManager.PoolData.PrefabData> { new PoolManager.PoolData.PrefabData { prefab = prefab, amount = amount } }
		};
	}

	static void BuildSelection()
	{
		// The land and air sceneries hang under the SelectionManager and each gets three blocks;
		// only the land scenery has the three flashing lamps.
		SelectionManager selection = Obj("SelectionManager", null, typeof(SelectionManager)).GetComponent<SelectionManager>();
		selection.selectionScenaryLand = Obj("SelectionScenaryLand", selection.gameObject);
		selection.selectionScenaryAir = Obj("SelectionScenaryAir", selection.gameObject);
		FlashingLightsGroup lights = Add<FlashingLightsGroup>("Lights", selection.selectionScenaryLand);
		lights.renderers = new[] { Add<MeshRenderer>("Lamp0", lights.gameObject), Add<MeshRenderer>("Lamp1", lights.gameObject), Add<MeshRenderer>("Lamp2", lights.gameObject) };
		selection.selectionBlocksLand = new List<GameObject>();
		selection.selectionBlocksAir = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			selection.selectionBlocksLand.Add(Obj("LandBlock" + i, selection.selectionScenaryLand));
			selection.selectionBlocksAir.Add(Obj("AirBlock" + i, selection.selectionScenaryAir));
		}
	}

	// A source for each sound, with a one-second clip; the music, the engine idles and the ramp's loop play on.
	static void BuildSound()
	{
		SoundManager sound = Obj("SoundManager", null, typeof(SoundManager)).GetComponent<SoundManager>();
		// Makes a named AudioSource child with a one-second clip, choosing its loop and volume
		// from the name alone.
		AudioSource Source(string name)
		{
			AudioSource a = Add<AudioSource>(name, sound.gameObject);
			a.clip = new AudioClip { name = name, length = 1 };
			a.loop = name == "music" || name.StartsWith("idle") || name == "rampIdle";
			// Only the exact name idle is lowered to 0.6. Array members such as idle0 would loop
			// but stay at full volume.
			a.volume = name == "idle" ? 0.6f : 1;
			return a;
		}
		// Walks SoundManager's public fields by reflection. Each AudioSource field gets a source
		// named after it, and each AudioSource[] field gets two, suffixed 0 and 1. Adding such a
		// field to SoundManager is therefore enough to get its source.
		foreach (System.Reflection.FieldInfo f in typeof(SoundManager).GetFields())
		{
			if (f.FieldType == typeof(AudioSource)) f.SetValue(sound, Source(f.Name));
			else if (f.FieldType == typeof(AudioSource[])) f.SetValue(sound, new[] { Source(f.Name + "0"), Source(f.Name + "1") });
		}
	}

	// The spreadsheet data, asked at start; SPREADSHEET_URL names the web service, else the one on this machine.
	static void BuildSpreadsheet()
	{
		GameObject go = Obj("GoogleSpreadsheet", null, typeof(AlleTro.GoogleSpreadsheet), typeof(GoogleSpreadsheetTest));
		AlleTro.GoogleSpreadsheet gss = go.GetComponent<AlleTro.GoogleSpreadsheet>();
		// The environment variable wins when it is set; otherwise a fixed local service is used.
		gss.webServiceUrl = Environment.GetEnvironmentVariable("SPREADSHEET_URL") ?? "http://127.0.0.1:8096/";
		gss.printDebug = true;
		gss.updatingDataTimeout = 4;
		gss.invalidDataRetries = 2;
		gss.delayBetweenRetries = 1;
		// Gives the spreadsheet an empty event object rather than none.
		gss.onNewVersionEvent = new AlleTro.GoogleSpreadsheet.UnityEventData();
		// Points the test component at this same spreadsheet instance.
		go.GetComponent<GoogleSpreadsheetTest>().gss1 = gss;
	}
}
