/*
 * Lane-change payload. The current lane and the input action are fixed at construction. NewLane
 * starts null and has a public setter, so a handler can store the resulting lane on the shared
 * args object for others to read.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom NextLaneEventArgs
/// </summary>
public class NextLaneEventArgs : EventArgs
{
	private Lane currentLane;
	private Lane newLane;
	private InputAction action;

	public NextLaneEventArgs(Lane lane, InputAction action) {
		currentLane = lane;
		this.action = action;
		newLane = null;
	}
	
	public Lane CurrentLane {
		get {
			return currentLane;
		}
	}

	public Lane NewLane {
		get {
			return newLane;
		}
		set {
			newLane = value;
		}
	}

	public InputAction Action {
		get {
			return action;
		}
	}
}
