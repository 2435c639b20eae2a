/*
 * Carries a target lane fixed at construction and a Done flag that starts false. Any holder of the
 * same args object can set Done, so one handler can mark the change as handled for the others or
 * for the sender.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom OpponentRandomChangeLaneEventArgs
/// </summary>
public class OpponentRandomChangeLaneEventArgs : EventArgs
{
	private Lane newLane;

	private bool done;

	public OpponentRandomChangeLaneEventArgs(Lane lane) {
		newLane = lane;

		done = false;
	}
	
	public Lane NewLane {
		get {
			return newLane;
		}
	}

	public bool Done {
		get {
			return done;
		}
		set {
			done = value;
		}
	}

}
