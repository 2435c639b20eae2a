/*
 * Immutable XP-update payload: previous and current XP as floats, plus flags for reaching the next
 * level and the max level.
 */
using System;

public class UpdatedXpEventArgs : EventArgs
{
	private float currentXP;
	private float prevXP;
	private bool reachedNextLevel;
	private bool reachedMaxLevel;

	/// <summary>
	/// The constructor takes prev before curr, the reverse of the field order. Passing them swapped
	/// still compiles, so callers must keep previous first.
	/// </summary>
	public UpdatedXpEventArgs (float prev, float curr, bool nl, bool ml) {		
		currentXP = curr;
		prevXP = prev;
		reachedNextLevel = nl;
		reachedMaxLevel = ml;
	}
	
	public float CurrentXP {
		get {
			return currentXP;
		}
	}

	public float PrevXP {
		get {
			return prevXP;
		}
	}

	public bool ReachedNextLevel {
		get {
			return reachedNextLevel;
		}
	}
	
	public bool ReachedMaxLevel {
		get {
			return reachedMaxLevel;
		}
	}

}
