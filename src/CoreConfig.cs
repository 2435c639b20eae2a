using UnityEngine;
using System.Collections.Generic;

public class CoreConfig : MonoBehaviour
{
	public enum UpgradeType
	{
		Speed,
		Combo,
		Turbo,
		Hit
	}

	#region Players
	[System.Serializable]
	public class Upgrade
	{
		public int maxUpgradeableLevel;

		[System.NonSerialized]
		public int player;
		[System.NonSerialized]
		public UpgradeType type;

		public int CurrentLevel {
			get {
				switch (type)
				{
					case UpgradeType.Speed:
						return Database.LoadSpeedUpgradedLevels(player);
					case UpgradeType.Combo:
						return Database.LoadComboUpgradedLevels(player);
					case UpgradeType.Turbo:
						return Database.LoadTurboUpgradedLevels(player);
					default:
						return Database.LoadHitUpgradedLevels(player);
				}
			}
		}

		public int MaxUpgradeableLevel {
			get {
				return maxUpgradeableLevel;
			}
		}
	}

	[System.Serializable]
	public class SpeedData
	{
		public float speedPlayer;
		public float speedPlayerInc;
		public float speedPlayerMax;
		public float speedPlayerMaxInc;
		public Upgrade upgrade = new Upgrade();

		public float SpeedPlayer {
			get {
				return speedPlayer;
			}
		}

		public float SpeedPlayerUpgraded {
			get {
				return speedPlayer + upgrade.CurrentLevel * speedPlayerInc;
			}
		}

		public float SpeedPlayerMaxUpgraded {
			get {
				return speedPlayerMax + upgrade.CurrentLevel * speedPlayerMaxInc;
			}
		}
	}

	[System.Serializable]
	public class TurboData
	{
		public float turboSpeedInc;
		public float turboSpeedIncInc;
		public float turboDuration;
		public float turboDurationInc;
		public Upgrade upgrade = new Upgrade();

		public float TurboSpeedIncUpgraded {
			get {
				return turboSpeedInc + upgrade.CurrentLevel * turboSpeedIncInc;
			}
		}

		public float TurboDurationUpgraded {
			get {
				return turboDuration + upgrade.CurrentLevel * turboDurationInc;
			}
		}
	}

	[System.Serializable]
	public class ComboData
	{
		public float comboSpeedInc;
		public float comboSpeedIncInc;
		public float comboDuration;
		public float comboDurationInc;
		public Upgrade upgrade = new Upgrade();

		public float ComboSpeedIncUpgraded {
			get {
				return comboSpeedInc + upgrade.CurrentLevel * comboSpeedIncInc;
			}
		}

		public float ComboDurationUpgraded {
			get {
				return comboDuration + upgrade.CurrentLevel * comboDurationInc;
			}
		}
	}

	[System.Serializable]
	public class HitData
	{
		public float hitSpeedDec;
		public float hitSpeedDecInc;
		public float hitDuration;
		public float hitDurationInc;
		public Upgrade upgrade = new Upgrade();

		public float HitSpeedDecUpgraded {
			get {
				return hitSpeedDec + upgrade.CurrentLevel * hitSpeedDecInc;
			}
		}

		public float HitDurationUpgraded {
			get {
				return hitDuration + upgrade.CurrentLevel * hitDurationInc;
			}
		}
	}

	[System.Serializable]
	public class PlayerData
	{
		public GameObject playerGameplay;
		public GameObject playerSelection;
		public Vector3 iniGameplayPosition;
		public Vector3 iniSelectionPosition;

		public SpeedData speed = new SpeedData();
		public TurboData turbo = new TurboData();
		public ComboData combo = new ComboData();
		public HitData hit = new HitData();

		[HideInInspector]
		public Player Player;
	}

	public static CoreConfig Instance;

	public List<PlayerData> players;
	#endregion

	#region Race
	public List<float> checkpointTimes;
	public float speedTraffic;
	public float speedSlowTraffic;
	public float immuneDuration;
	public int turbosToEnable;
	public ThemeId themeIni;
	public float themeChangeTimeMin;
	public float themeChangeTimeMax;
	public float accelPlayerFw;
	public float accelPlayerBw;
	public float accelOpponentFw;
	public float accelOpponentBw;
	public float superAccelOpponentFw_GameDirectionBW;
	public int metersFactor;
	public int addMetersTurbo;
	public float addTimeSaveMe;
	public float addTimeCombos;
	public int numCombosAddTime;
	public int addMetersExplosion;
	public int addMetersCombo;
	public GameDirection gameDirection;
	public GameStaticType gameStaticType;
	public GameCategory playersCategory;
	public GameShots gameShots;
	public float distSlipsteam;
	public int maxCombos;
	public GameDaytime gameDaytime;
	public GameEnvironment gameEnvironment;
	#endregion

	#region Events
	public BossData boss;
	#endregion

	#region Unity Callbacks
	private void Awake()
	{
		Instance = this;

		for (int i = 0; i < players.Count; i++)
		{
			PlayerData data = players[i];
			data.speed.upgrade.player = data.turbo.upgrade.player = data.combo.upgrade.player = data.hit.upgrade.player = i;
			data.speed.upgrade.type = UpgradeType.Speed;
			data.turbo.upgrade.type = UpgradeType.Turbo;
			data.combo.upgrade.type = UpgradeType.Combo;
			data.hit.upgrade.type = UpgradeType.Hit;
		}
	}
	#endregion
}
