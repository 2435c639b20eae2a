/*
 * Carries a starting lane. The constructor always overwrites the Lane.Middle initializer with its
 * argument.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom SpawnOpponentEventArgs
/// </summary>
public class SpawnOpponentEventArgs : EventArgs
{
	private Lane laneIni = Lane.Middle;
	
	public SpawnOpponentEventArgs(Lane lane)
	{		
		laneIni = lane;
	
	}
	
	public Lane LaneIni {
		get {
			return laneIni;
		}
	}

	
}
