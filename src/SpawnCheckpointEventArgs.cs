/*
 * Carries a single float score, fixed at construction and read through Score.
 */
using System;

public class SpawnCheckpointEventArgs : EventArgs
{
	private float score;

	public SpawnCheckpointEventArgs(float p) {
		score = p;
	}

	public float Score {
		get {
			return score;
		}
	}

}
