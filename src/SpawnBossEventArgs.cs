/*
 * Immutable payload pairing a Boss with its starting lane.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom SpawnBossEventArgs
/// </summary>
public class SpawnBossEventArgs : EventArgs
{
	private Boss boss;
	/// <summary>
	/// The only constructor always assigns laneIni, so LaneIni reflects the lane argument rather
	/// than this initializer.
	/// </summary>
	private Lane laneIni = Lane.Middle;
	
	public SpawnBossEventArgs(Lane lane, Boss boss)
	{		
		laneIni = lane;
		this.boss = boss;
	}
	
	public Lane LaneIni {
		get {
			return laneIni;
		}
	}

	public Boss Boss {
		get {
			return boss;
		}
	}
}
