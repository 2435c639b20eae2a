/*
 * Immutable bundle of the settings handed out when a game starts. It holds 27 values: checkpoint
 * times, traffic speeds, player and opponent accelerations, theme timing, meter and time bonuses,
 * game-mode enums, a slipstream distance, a combo cap and gameplay-event data. Every field is
 * assigned once in the constructor and exposed through a getter-only property, so handlers can
 * read but not change the values. Reference-type values such as the checkpoint list are shared
 * with the caller, not copied.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Custom Start Game Args
/// </summary>
public class StartGameEventArgs : EventArgs
{
	/// <summary>
	/// List reference stored as given. The caller and every handler see the same list, so edits
	/// through CheckpointTimes change the caller's data too.
	/// </summary>
	private List<float> checkpointTimes;
	/// <summary>
	/// Forward and backward accelerations for the player and opponents. They come from the
	/// constructor's 9th to 12th parameters, after the speed and theme arguments, not in field
	/// order.
	/// </summary>
	private float accelPlayerFw;
	private float accelPlayerBw;
	private float accelOpponentFw;
	private float accelOpponentBw;
	
	/// <summary>
	/// The 13th constructor argument, passed straight after the four accelerations. Its getter is
	/// declared before AccelOpponentBw.
	/// </summary>
	private float superAccelOpponentFw;
	
	private float speedTraffic;
	private float speedSlowTraffic;
	
	private float immuneDuration;
	private int turbosToEnable;
	private ThemeId themeIni;
	/// <summary>
	/// Min/max pair stored as passed. Nothing here enforces that Min is at or below Max.
	/// </summary>
	private float themeChangeTimeMin;
	private float themeChangeTimeMax;
	
	/// <summary>
	/// The meter and time bonus values are the 14th to 20th constructor arguments, matching this
	/// field order.
	/// </summary>
	private int metersFactor;
	private int addMetersTurbo;
	private float addTimeSaveMe;
	private float addTimeCombos;
	private int numCombosAddTime;
	private int addMetersExplosion;
	private int addMetersCombo;
	/// <summary>
	/// These four enum-typed values arrive in the order direction, static type, category, shots.
	/// That differs from this field order, which starts with playersCategory.
	/// </summary>
	private GameCategory playersCategory;
	private GameDirection gameDirection;
	private GameStaticType gameStaticType;
	private GameShots shots;
	
	private float distSlipsteam;
	private int maxCombos;
	
	private GameplayEventsData gameplayEventsData;
	
	/// <summary>
	/// Long positional constructor with 27 parameters and many adjacent floats and ints. A
	/// misplaced argument of the same type compiles without error, so each position must match the
	/// list exactly. For example, accelPlayerFw is 9th, metersFactor is 14th and maxCombos is 26th.
	/// </summary>
	public StartGameEventArgs (
		List<float> times,
		float spTraffic, 
		float spSlowTraffic,
		float immuneDuration,
		int turbosToEnable,
		ThemeId themeIni,
		float themeChangeTimeMin,
		float themeChangeTimeMax,
		float accelPlayerFw,
		float accelPlayerBw,
		float accelOpponentFw,
		float accelOpponentBw,
		float superAccelOpponentFw,
		int metersFactor,
		int addMetersTurbo,
		float addTimeSaveMe,
		float addTimeCombos,
		int numCombosAddTime,
		int addMetersExplosion,
		int addMetersCombo,
		GameDirection gameDirection,
		GameStaticType gameStaticType,
		GameCategory playersCategory,
		GameShots gameShots,
		float distSlipsteam,
		int maxCombos,
		GameplayEventsData gameplayEventsData
	) {
		
		this.checkpointTimes = times;
		this.speedTraffic = spTraffic;
		this.speedSlowTraffic = spSlowTraffic;
		this.immuneDuration = immuneDuration;
		this.turbosToEnable = turbosToEnable;
		this.themeIni = themeIni;
		this.themeChangeTimeMin = themeChangeTimeMin;
		this.themeChangeTimeMax = themeChangeTimeMax;
		this.accelPlayerFw = accelPlayerFw;
		this.accelPlayerBw = accelPlayerBw;
		this.accelOpponentFw = accelOpponentFw;
		this.accelOpponentBw = accelOpponentBw;
		this.superAccelOpponentFw = superAccelOpponentFw;
		this.metersFactor = metersFactor;
		this.addMetersTurbo = addMetersTurbo;
		this.addTimeSaveMe = addTimeSaveMe;
		this.addTimeCombos = addTimeCombos;
		this.numCombosAddTime = numCombosAddTime;
		this.addMetersExplosion = addMetersExplosion;
		this.addMetersCombo = addMetersCombo;
		this.playersCategory = playersCategory;
		this.gameDirection = gameDirection;
		this.gameStaticType = gameStaticType;
		// The parameter is named gameShots while the field is shots, so no this. qualifier is
		// needed here.
		shots = gameShots;
		this.distSlipsteam = distSlipsteam;
		this.maxCombos = maxCombos;
		this.gameplayEventsData = gameplayEventsData;
	}
		
	public List<float> CheckpointTimes {
		get {
			return checkpointTimes;
		}
	}

	public float SpeedTraffic {
		get {
			return speedTraffic;
		}
	}
	
	public float SpeedSlowTraffic {
		get {
			return speedSlowTraffic;
		}
	}
		
	public float ImmuneDuration {
		get {
			return immuneDuration;
		}
	}

	public int TurbosToEnable {
		get {
			return turbosToEnable;
		}
	}
	
	public ThemeId ThemeIni {
		get {
			return themeIni;
		}
	}
	
	public float ThemeChangeTimeMin {
		get {
			return themeChangeTimeMin;
		}
	}
	
	public float ThemeChangeTimeMax {
		get {
			return themeChangeTimeMax;
		}
	}

	public float AccelPlayerFw {
		get {
			return accelPlayerFw;
		}
	}

	public float AccelPlayerBw {
		get {
			return accelPlayerBw;
		}
	}

	public float AccelOpponentFw {
		get {
			return accelOpponentFw;
		}
	}
	
	public float SuperAccelOpponentFw {
		get {
			return superAccelOpponentFw;
		}
	}
	
	public float AccelOpponentBw {
		get {
			return accelOpponentBw;
		}
	}

	public int MetersFactor {
		get {
			return metersFactor;
		}
	}
	
	public int AddMetersTurbo {
		get {
			return addMetersTurbo;
		}
	}

	public float AddTimeSaveMe {
		get {
			return addTimeSaveMe;
		}
	}

	public float AddTimeCombos {
		get {
			return addTimeCombos;
		}
	}

	public int NumCombosAddTime {
		get {
			return numCombosAddTime;
		}
	}
		
	public int AddMetersExplosion {
		get {
			return addMetersExplosion;
		}
	}
	
	public int AddMetersCombo {
		get {
			return addMetersCombo;
		}
	}
	
	public GameCategory PlayersCategory {
		get {
			return playersCategory;
		}
	}

	public GameDirection GameDirection {
		get {
			return gameDirection;
		}
	}

	public GameStaticType GameStaticType {
		get {
			return gameStaticType;
		}
	}

	public GameShots Shots {
		get {
			return shots;
		}
	}
	
	public float DistSlipsteam {
		get {
			return distSlipsteam;
		}
	}

	public int MaxCombos {
		get {
			return maxCombos;
		}
	}

	public GameplayEventsData GameplayEventsData {
		get {
			return gameplayEventsData;
		}
	}
}
