/*
 * Carries a single smooth-pause flag, fixed at construction.
 */
using System;

public class PauseEventArgs : EventArgs
{
	private bool smoothPause;

	public PauseEventArgs(bool smooth) {
		smoothPause = smooth;
	}

	public bool SmoothPause {
		get {
			return smoothPause;
		}
	}
}
