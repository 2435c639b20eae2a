/*
 * Immutable payload holding the settings an opponent is initialized with: a float time range, an
 * integer odds value and a float distance range, all fixed at construction.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom InitializeOpponentEventArgs
/// </summary>
public class InitializeOpponentEventArgs : EventArgs
{
	private float timeMin;
	private float timeMax;
	private int odds;
	private float distMin;
	private float distMax;

	/// <summary>
	/// Odds is the only int, and it sits between the time pair and the distance pair. Swapping any
	/// two of the four float arguments still compiles, so argument order must be checked by hand.
	/// </summary>
	public InitializeOpponentEventArgs(float timeMin, float timeMax, int odds, float distMin, float distMax) 
	{		
		this.timeMin = timeMin;
		this.timeMax = timeMax;
		this.odds = odds;
		this.distMin = distMin;
		this.distMax = distMax;
    }
	
	public float TimeMin {
		get {
			return timeMin;
		}
	}

	public float TimeMax {
		get {
			return timeMax;
		}
	}
	
	public int Odds {
		get {
			return odds;
		}
	}
	
	public float DistMin {
		get {
			return distMin;
		}
	}

	public float DistMax {
		get {
			return distMax;
		}
	}
}
