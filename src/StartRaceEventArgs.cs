/*
 * Immutable bundle of the settings handed out when a race starts. It holds the selected Player
 * object and its index, the base and maximum player speed, and speed-change/duration pairs for
 * turbo, combo and hit. Every value is set once by the constructor and read through getter-only
 * properties.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom Start Race Args
/// </summary>
public class StartRaceEventArgs : EventArgs
{
	/// <summary>
	/// The Player reference and its integer index are stored separately. Nothing here checks that
	/// they refer to the same entry.
	/// </summary>
	private Player selectedPlayer;
	private int selectedPlayerInd;
	private float speedPlayer;
	private float speedPlayerMax;
	private float turboSpeedInc;
	private float turboDuration;
	private float comboSpeedInc;
	private float comboDuration;
	private float hitSpeedDec;
	private float hitDuration;
	
	/// <summary>
	/// Parameters map in order onto the fields. Each of the turbo, combo and hit pairs passes its
	/// speed change before its duration, and eight adjacent floats mean a swapped pair still
	/// compiles.
	/// </summary>
	public StartRaceEventArgs (
		Player player,
		int playerInd,
		float spPlayer,
		float spPlayerMax,
		float turboSpeedInc,
		float turboDuration,
		float comboSpeedInc,
		float comboDuration,
		float hitSpeedDec,
		float hitDuration
	) {
		this.selectedPlayer = player;
		this.selectedPlayerInd = playerInd;
		this.speedPlayer = spPlayer;
		this.speedPlayerMax = spPlayerMax;
		this.turboSpeedInc = turboSpeedInc;
		this.turboDuration = turboDuration;
		this.comboSpeedInc = comboSpeedInc;
		this.comboDuration = comboDuration;
		this.hitSpeedDec = hitSpeedDec;
		this.hitDuration = hitDuration;
	}

	public Player SelectedPlayer {
		get {
			return selectedPlayer;
		}
	}

	public int SelectedPlayerInd {
		get {
			return selectedPlayerInd;
		}
	}

	public float SpeedPlayer {
		get {
			return speedPlayer;
		}
	}
	
	public float SpeedPlayerMax {
		get {
			return speedPlayerMax;
		}
	}
		
	public float TurboSpeedInc {
		get {
			return turboSpeedInc;
		}
	}

	public float TurboDuration {
		get {
			return turboDuration;
		}
	}

	public float ComboSpeedInc {
		get {
			return comboSpeedInc;
		}
	}

	public float ComboDuration {
		get {
			return comboDuration;
		}
	}

	public float HitSpeedDec {
		get {
			return hitSpeedDec;
		}
	}
	
	public float HitDuration {
		get {
			return hitDuration;
		}
	}
}
