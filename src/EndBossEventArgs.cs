using System;

/// <summary>
/// Custom EndBossEventArgs
/// </summary>
public class EndBossEventArgs : EventArgs
{
	private bool success;
	private float endingDuration;

	public EndBossEventArgs(bool success, float endingDuration) {
		this.success = success;
		this.endingDuration = endingDuration;
	}

	public bool Success {
		get {
			return success;
		}
	}

	public float EndingDuration {
		get {
			return endingDuration;
		}
	}
}
