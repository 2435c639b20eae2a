/*
 * Carries a single float loading progress value, fixed at construction and read through Progress.
 */
using System;

public class LoadingEventArgs : EventArgs
{
	private float progress;

	public LoadingEventArgs(float p) {
		progress = p;
	}

	public float Progress {
		get {
			return progress;
		}
	}

}
