using System;

/// <summary>
/// Custom Tutorial Count Down Args
/// </summary>
public class TutorialCowntDownEventArgs : EventArgs
{
	private float cowntDown;

	public TutorialCowntDownEventArgs (float c) {		
		cowntDown = c;		
    }
	
	public float CowntDown {
		get {
			return cowntDown;
		}
	}
}
