using System;

/// <summary>
/// Custom Race Dead Args
/// </summary>
public class RaceDeadEventArgs : EventArgs
{
	private float cowntDown;

	public RaceDeadEventArgs (float c) {		
		cowntDown = c;		
    }
	
	public float CowntDown {
		get {
			return cowntDown;
		}
	}
}
