/*
 * Immutable payload carrying one integer player index, exposed as FocusedPlayer.
 */
using System;

/// <summary>
/// Custom upgrade Args
/// </summary>
public class UpgradeEventArgs : EventArgs
{
	private int focusedPlayer;
	
	public UpgradeEventArgs (int player) {		
		focusedPlayer = player;
    }
	
	public int FocusedPlayer {
		get {
			return focusedPlayer;
		}
	}
}
