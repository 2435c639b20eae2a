/*
 * Immutable payload carrying a selected player index and a float wait time, both set by the
 * constructor.
 */
using System;

/// <summary>
/// Custom player selection Args
/// </summary>
public class SelectToPlayEventArgs : EventArgs
{
	private int selectedPlayer;
	private float waitTime;
	
	public SelectToPlayEventArgs (int player, float t) {		
		selectedPlayer = player;
		waitTime = t;
    }
	
	public int SelectedPlayer {
		get {
			return selectedPlayer;
		}
	}

	public float WaitTime {
		get {
			return waitTime;
		}
	}
}
