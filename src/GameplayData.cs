public static class GameplayData
{
	#region State
	public static Gameplay.State GameplayState = Gameplay.State.Offgame;

	public static bool Offgame {
		get {
			return GameplayState == Gameplay.State.Offgame;
		}
	}

	public static bool Playing {
		get {
			return GameplayState != Gameplay.State.Offgame;
		}
	}

	public static bool Pause {
		get {
			return GameplayState == Gameplay.State.Pause;
		}
	}
	#endregion

	#region Game
	public static GameCategory PlayersCategory;
	public static GameDirection GameDirection;
	public static GameStaticType GameStaticType;
	public static GameShots Shots;
	public static GameplayEventsData events;

	public static ThemeId ThemeIni;
	public static float ThemeChangeTimeMin;
	public static float ThemeChangeTimeMax;

	public static float AccelPlayerFw;
	public static float AccelPlayerBw;
	public static float AccelOpponentFw;
	public static float AccelOpponentBw;
	public static float SuperAccelOpponentFw;

	public static float SpeedIniTraffic;
	public static float SpeedIniSlowTraffic;

	public static int AddMetersTurbo;
	public static int AddMetersExplosion;
	public static int AddMetersCombo;
	public static float AddTimeSaveMe;
	#endregion

	#region Race
	public static Player Player;
	public static int PlayerInd;

	public static float RaceTime;
	public static float TutorialTime;
	public static bool TutorialActive;
	public static float DeadCounter;
	public static int SaveMeCount;
	public static int Coins;

	public static float SpeedNormalPlayer;
	public static float SpeedMaxPlayer;
	#endregion

	#region Meters
	public static int TotalMeters;
	public static int RealMeters;
	public static float DistanceMeters;
	public static float ExplosionsMeters;
	public static float ComboMeters;
	public static float TurboMeters;
	#endregion

	#region Checkpoints
	public static float CheckpointTime;
	public static float CheckpointIni;
	public static float CheckpointEnd;
	#endregion

	#region Turbo
	public static bool IsTurboEnabled;
	public static bool IsTurboEnding;
	public static int TurboAmount;
	public static int TurboMax;
	public static float TurboSpeedInc;
	public static float TurboDuration;
	#endregion

	#region Immune
	public static bool IsImmuneEnabled;
	public static float ImmuneDuration;
	#endregion

	#region SlipStream
	public static float DistSlipsteam;
	public static int MaxCombos;
	public static float AddTimeCombos;
	public static int NumCombosAddTime;
	public static int ComboAmount;
	public static float ComboSpeedInc;
	public static float ComboDuration;
	#endregion

	#region Hit
	public static float HitSpeedDec;
	public static float HitDuration;
	#endregion

	#region Events
	public static int DistToBeginEvent;
	public static float EventPrepareTimeLeft;
	public static float EventDuration;
	public static float EventTimeLeft;
	public static float BossDistanceToPlayer;
	public static float BossLoseDistance;
	#endregion
}
