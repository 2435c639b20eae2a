using System;

/// <summary>
/// Custom unlock player Args
/// </summary>
public class UnlockPlayerEventArgs : EventArgs
{
	private int player;

	public UnlockPlayerEventArgs (int player) {		
		this.player = player;
	}

	public int Player {
		get {
			return player;
		}
	}
}
