using System;
using UnityEngine;

/// <summary>
/// Custom Start Tutorial State Args
/// </summary>
public class StartTutorialStateEventArgs : EventArgs
{	
	private Tutorial.TutorialState state;
	
	public StartTutorialStateEventArgs (Tutorial.TutorialState state) {		
		this.state = state; 
    }
	
	public Tutorial.TutorialState State {
		get {
			return state;
		}
	}
}
