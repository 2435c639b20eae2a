using UnityEngine;
using AlleTro;

public class Database : MonoBehaviour 
{
	/// <summary>
	/// Held only in memory rather than in PlayerPrefs, so it starts as false on every launch and is
	/// never written to disk.
	/// </summary>
	private static bool showingLeaderboard = false;
	#region XP
		public static XPLevel.Reward RewardXP;
		public static float RequiredXP = 0;
		/// <summary>
		/// Nothing in this class assigns this array, but ReachedPlayerLevelXP indexes it, so it
		/// must be filled before that method is called.
		/// </summary>
		public static int[] UnlockPlayerLevelXP;
		public static int MaxLevelXP = 0;
	#endregion

	/// <summary>
	/// The two init calls must run before IsFirstInstalation, because they seed the
	/// FirstInstalation and FirstRaceDone keys from the tutorial state. The install event is then
	/// logged once, and FirstInstalationDone flips the flag so later launches skip it.
	/// </summary>
	void Awake()
	{	
		initFirstInstall();
		initFirstRace();
		if(IsFirstInstalation())
		{
			Bridge.logEventGoogleAnalytics("Install","_","_", null);
			// FirstInstalationDone does not call PlayerPrefs.Save, so the flag reaches disk with
			// the next Save call here or when Unity saves PlayerPrefs on quit.
			FirstInstalationDone();
		}
	}

	/************************ Save and Load Data ************************/


	public static void SaveToDisk()
	{
		PlayerPrefs.Save();
	}

	public static void SaveCoins(int coins)
	{
		PlayerPrefs.SetInt("Coins", coins);
		PlayerPrefs.Save();
		// The event is raised after the write and Save, so listeners that call LoadCoins read the
		// new value.
		EventManager.OnSaveCoins();
	}

	public static int LoadCoins()
	{
		return PlayerPrefs.GetInt("Coins", 0);
	}

	public static void SaveHighscore(int meters)
	{
		PlayerPrefs.SetInt("HighScoreUser", meters);
		PlayerPrefs.Save();
	}

	public static int LoadHighscore()
	{
		return PlayerPrefs.GetInt("HighScoreUser", 0);
	}

	/// <summary>
	/// The last score is stored as a float, while the high score above is stored as an int.
	/// </summary>
	public static void SaveLastScore(float meters)
	{
		PlayerPrefs.SetFloat("ScoreUser", meters);
		PlayerPrefs.Save();
	}

	public static float LoadLastScore()
	{
		return PlayerPrefs.GetFloat("ScoreUser", 0);
	}

	public static void SaveTutorialDone(bool done)
	{
		// Booleans are stored as 1 or 0 ints, and LoadTutorialDone treats any nonzero value as
		// true.
		PlayerPrefs.SetInt("TutorialDone", done ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static bool LoadTutorialDone()
	{
		return PlayerPrefs.GetInt("TutorialDone", 0) != 0;
	}

	public static void SaveFirstRaceDone()
	{
		PlayerPrefs.SetString("FirstRaceDone","True");
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Seeds the key only when it is missing: a player whose tutorial is done gets "True", anyone
	/// else "False". An existing value is never overwritten.
	/// </summary>
	private void initFirstRace()
	{
		if(!PlayerPrefs.HasKey("FirstRaceDone"))
		{
			PlayerPrefs.SetString("FirstRaceDone",LoadTutorialDone() ? "True" : "False");
		}
	}

	public static bool IsFirstRaceDone()
	{
		// The default repeats the seeding rule in initFirstRace. bool.Parse accepts the "True" and
		// "False" strings written here and throws FormatException on any other text.
		return bool.Parse(PlayerPrefs.GetString("FirstRaceDone",LoadTutorialDone() ? "True" : "False"));
	}


	public static void SaveSound(bool soundEnabled)
	{
		PlayerPrefs.SetInt("SoundOptionUser", soundEnabled ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static bool LoadSound()
	{
		// The default is 1, so sound counts as enabled until the player turns it off.
		return PlayerPrefs.GetInt("SoundOptionUser", 1) != 0;
	}

	public static void SaveTotalCheckpoints(int num)
	{
		PlayerPrefs.SetInt("TotalCheckpoints", num);
		PlayerPrefs.Save();
	}

	public static int LoadTotalCheckpoints()
	{
		return PlayerPrefs.GetInt("TotalCheckpoints", 0);
	}

	/// <summary>
	/// Checks indices 0 to players.Count minus 1 and stops at the first locked one. An empty list
	/// returns true. The UnlockAll purchase flag is not consulted.
	/// </summary>
	public static bool AllPlayersBought(){
		for (int i = 0; i < CoreConfig.Instance.players.Count; i++) {
			if (!Database.LoadUnlockPlayer(i)){
				return false;
			}
		}
		return true;
	}

	// ########### IAP ############## //

	// NoAds

	public static void SaveNoAds(bool bought)
	{
		PlayerPrefs.SetInt("NoAdsPurchaseDone", bought ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static bool LoadNoAds()
	{
		return PlayerPrefs.GetInt("NoAdsPurchaseDone", 0) != 0;
	}

	// Unlock all Players

	public static void SaveUnlockAll(bool bought)
	{
		PlayerPrefs.SetInt("UnlockAllPurchaseDone", bought ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static bool LoadUnlockAll()
	{
		return PlayerPrefs.GetInt("UnlockAllPurchaseDone", 0) != 0;
	}

	// PLAYERS //

	public static void SaveUnlockPlayer(int player, bool bought)
	{
		// The key is built from the index, so player 2 uses "Player_2". The upgrade keys below
		// extend the same prefix, for example "Player_2_SpeedLevel".
		PlayerPrefs.SetInt("Player_" + player, bought ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static bool LoadUnlockPlayer(int player)
	{
		return PlayerPrefs.GetInt("Player_" + player, 0) != 0;
	}

	/// <summary>
	/// Each SaveUnlockPlayer call runs PlayerPrefs.Save, so this writes to disk once per player.
	/// </summary>
	public static void ResetPlayers()
	{
		for (int i = 0; i < CoreConfig.Instance.players.Count; i++) 
		{
			SaveUnlockPlayer(i, false);
		}	
	}

	// UPGRADES //

	public static void SaveSpeedUpgradedLevels(int player, int level)
	{
		PlayerPrefs.SetInt("Player_" + player + "_SpeedLevel", level);
		PlayerPrefs.Save();
	}

	public static int LoadSpeedUpgradedLevels(int player)
	{
		return PlayerPrefs.GetInt("Player_" + player + "_SpeedLevel", 0);
	}
	
	
	public static void SaveTurboUpgradedLevels(int player, int level)
	{
		PlayerPrefs.SetInt("Player_" + player + "_TurboLevel", level);
		PlayerPrefs.Save();
	}
	
	public static int LoadTurboUpgradedLevels(int player)
	{
		return PlayerPrefs.GetInt("Player_" + player + "_TurboLevel", 0);
	}
	
	
	public static void SaveComboUpgradedLevels(int player, int level)
	{
		PlayerPrefs.SetInt("Player_" + player + "_ComboLevel", level);
		PlayerPrefs.Save();
	}
	
	public static int LoadComboUpgradedLevels(int player)
	{
		return PlayerPrefs.GetInt("Player_" + player + "_ComboLevel", 0);
	}
	
	public static void SaveHitUpgradedLevels(int player, int level)
	{
		PlayerPrefs.SetInt("Player_" + player + "_HitLevel", level);
		PlayerPrefs.Save();
	}
	
	public static int LoadHitUpgradedLevels(int player)
	{
		return PlayerPrefs.GetInt("Player_" + player + "_HitLevel", 0);
	}

	/// <summary>
	/// Unlike the per-player setters above, this loop never calls PlayerPrefs.Save. The zeros
	/// persist on the next Save or at quit.
	/// </summary>
	public static void ResetUpgrades()
	{
		for (int i = 0; i < CoreConfig.Instance.players.Count; i++) 
		{
			PlayerPrefs.SetInt("Player_" + i + "_SpeedLevel", 0);
			PlayerPrefs.SetInt("Player_" + i + "_TurboLevel", 0);
			PlayerPrefs.SetInt("Player_" + i + "_ComboLevel", 0);
			PlayerPrefs.SetInt("Player_" + i + "_HitLevel", 0);
		}	
	}

	// ########### SHARING ############## //

	public static void SaveFacebookButton(bool isEnabled)
	{
		// Stored as "True" or "False" strings so the loader can use bool.Parse. No Save is called
		// here.
		if(isEnabled)
			PlayerPrefs.SetString("FacebookButton","True");
		else
			PlayerPrefs.SetString("FacebookButton","False");
	}

	public static bool  LoadFacebookButton()
	{
		string state = PlayerPrefs.GetString("FacebookButton","False");
		return bool.Parse(state);
	}

	public static void SaveTwitterButton(bool isEnabled)
	{
		if(isEnabled)
			PlayerPrefs.SetString("TwitterButton","True");
		else
			PlayerPrefs.SetString("TwitterButton","False");
	}
	
	public static bool  LoadTwitterButton()
	{
		string state = PlayerPrefs.GetString("TwitterButton","False");
		return bool.Parse(state);
	}

	public static void SaveGooglePlusButton(bool isEnabled)
	{
		if(isEnabled)
			PlayerPrefs.SetString("GooglePlusButton","True");
		else
			PlayerPrefs.SetString("GooglePlusButton","False");
	}
	
	public static bool  LoadGooglePlusButton()
	{
		string state = PlayerPrefs.GetString("GooglePlusButton","False");
		return bool.Parse(state);
	}


	/// <summary>
	/// This is the reverse of initFirstRace: a finished tutorial seeds "False". A player who
	/// already has tutorial progress is therefore not logged as a new install in Awake.
	/// </summary>
	private void initFirstInstall()
	{
		if(!PlayerPrefs.HasKey("FirstInstalation"))
		{
			PlayerPrefs.SetString("FirstInstalation",LoadTutorialDone() ? "False" : "True");
		}
	}

	public static void FirstInstalationDone()
	{
		PlayerPrefs.SetString("FirstInstalation","False");
	}

	public static bool IsFirstInstalation()
	{
		// The fallback matches the seeding in initFirstInstall, for use when the key is missing.
		return bool.Parse(PlayerPrefs.GetString("FirstInstalation",LoadTutorialDone() ? "False" : "True"));
	}
	

	// PlayerConnectionAttempst are the play sessions that the app was connected to the Google Play Game Services
	// to know how many times our users are connected 
	public static void SavePlayerConnectionAttemps(int playerConnectionAttemps)
	{
		// Written without PlayerPrefs.Save, like the other connection and achievement setters
		// below.
		PlayerPrefs.SetInt("PlayerConnectionAttemps", playerConnectionAttemps);
	}

	public static int  LoadPlayerConnectionAttemps()
	{
		return PlayerPrefs.GetInt("PlayerConnectionAttemps",0);
	}

	//IsPlayerConnected is the last state of the connection to Google Play Game Services
	//to know if we keep attempting to connect or stop because our users does not wish to be connected 
	public static void SavePlayerConnected(bool isPlayerConnected)
	{
		PlayerPrefs.SetString("PlayerConnected",isPlayerConnected ? "True" : "False");
	}

	public static bool LoadPlayerConnected()
	{
		return  bool.Parse(PlayerPrefs.GetString("PlayerConnected","False"));
	}

	//ShowingLeaderboard is to know if the user only sees the leaderboard and its sessions are only a consecuence of this
	public static void SaveShowingLeaderboard(bool isShowingLeaderboard)
	{
		showingLeaderboard = isShowingLeaderboard;
	}

	public static bool LoadShowingLeaderboard()
	{
		return showingLeaderboard;
	}


	public static void SavePlayerAchievements(int achievements)
	{
		PlayerPrefs.SetInt("PlayerAchievements",achievements);
	}

	public static int LoadPlayerAchievements()
	{
		return PlayerPrefs.GetInt("PlayerAchievements",0);
	}

	public static void SaveTimeGoogleSync(long time)
	{
		// PlayerPrefs has no long type, so the value is stored as decimal text. For example, 1234
		// becomes "1234".
		PlayerPrefs.SetString("GoogleSyncTime", "" + time);
	}

	public static long LoadTimeGoogleSync()
	{
		string sTime =  PlayerPrefs.GetString("GoogleSyncTime",string.Empty);

		// A missing key returns -1 as the "never set" marker. Any stored text goes through
		// long.Parse.
		return (sTime == string.Empty ? -1 : long.Parse(sTime));
	}
	
	public static void SaveTimeOfNewDay(long time)
	{
		PlayerPrefs.SetString("NewDayTime", "" + time);
	}
	
	public static long LoadTimeOfNewDay()
	{
		string sTime =  PlayerPrefs.GetString("NewDayTime",string.Empty);
		
		return (sTime == string.Empty ? -1 : long.Parse(sTime));
	}

	#region XP

		/// <summary>
		/// Neither the XP nor the level setter calls PlayerPrefs.Save.
		/// </summary>
		public static void SaveXP(float xp)
		{
			PlayerPrefs.SetFloat("XP",xp);
		}
	
		public static float LoadXP()
		{
			return PlayerPrefs.GetFloat("XP",0);
		}
	
		public static void SaveLevelXP(int nLevel)
		{
			PlayerPrefs.SetInt("XPLevel",nLevel);
		}
	
		public static int LoadLevelXP()
		{
			return PlayerPrefs.GetInt("XPLevel",0);
		}

		public static bool ReachedPlayerLevelXP(int nPlayer)
		{
			// A player counts as reached when its required level is at or below the saved level.
			// For example, if UnlockPlayerLevelXP[3] is 5, level 5 returns true and level 4
			// returns false. An index outside the array throws.
			return UnlockPlayerLevelXP[nPlayer] <= LoadLevelXP();
		}

	#endregion

	public static void SaveBossOdds(float odds)
	{
		PlayerPrefs.SetFloat("bossOdds", odds);
	}

	/// <summary>
	/// The caller supplies the default, so the fallback odds are not fixed in this class.
	/// </summary>
	public static float LoadBossOdds(float defaultvalue)
	{
		return PlayerPrefs.GetFloat("bossOdds", defaultvalue);
	}

	/// <summary>
	/// A static flag that lives only in memory and is not stored in PlayerPrefs.
	/// </summary>
	public static bool Buying = false;
}
