/*
 * Carries a taken reductive item, with ItemId, which SpawnManager matches against its objects'
 * transform instance ids, and a GoodBehaviour flag.
 */
using System;

/// <summary>
/// Custom TakeReductiveEventArgs
/// </summary>
public class TakeReductiveEventArgs : EventArgs
{
	private int itemId;
	private bool goodBehaviour;

	public TakeReductiveEventArgs(int id, bool good) {
		itemId = id;
		goodBehaviour = good;
	}

	public int ItemId {
		get {
			return itemId;
		}
	}

	public bool GoodBehaviour {
		get {
			return goodBehaviour;
		}
	}
}
