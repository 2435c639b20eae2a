/*
 * Carries the new lane, fixed at construction and read through NewLane.
 */
using System;

public class PlayerChangeLaneEventArgs : EventArgs
{
	private Lane newLane;

	public PlayerChangeLaneEventArgs(Lane lane) {
		newLane = lane;
	}

	public Lane NewLane {
		get {
			return newLane;
		}
	}

}
