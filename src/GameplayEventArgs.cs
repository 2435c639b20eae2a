/*
 * Immutable payload of gameplay-event settings: a min/max integer pair for the near distance,
 * another for the event distance, and a float duration. All are copied in by the constructor and
 * exposed read-only.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom GameplayEventArgs
/// </summary>
public class GameplayEventArgs : EventArgs
{
	private int distToNearMin;
	private int distToNearMax;
	private int distToEventMin;
	private int distToEventMax;
	private float eventDuration;	
	
	/// <summary>
	/// Values are stored exactly as passed. Nothing here enforces that each Min is at or below its
	/// matching Max.
	/// </summary>
	public GameplayEventArgs(int distToNearMin, int distToNearMax, int distToEventMin, int distToEventMax, float eventDuration)
	{	
		this.distToNearMin= distToNearMin;
		this.distToNearMax = distToNearMax;
		this.distToEventMin = distToEventMin;
		this.distToEventMax = distToEventMax;
		this.eventDuration = eventDuration;
	}

	public int DistToNearMin {
		get {
			return distToNearMin;
		}
	}

	public int DistToNearMax {
		get {
			return distToNearMax;
		}
	}

	public int DistToEventMin {
		get {
			return distToEventMin;
		}
	}

	public int DistToEventMax {
		get {
			return distToEventMax;
		}
	}

	public float EventDuration {
		get {
			return eventDuration;
		}
	}


}
