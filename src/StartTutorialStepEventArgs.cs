using System;
using UnityEngine;

/// <summary>
/// Custom Start Tutorial Step Args
/// </summary>
public class StartTutorialStepEventArgs : EventArgs
{	
	private Tutorial.TutorialStep step;
	
	public StartTutorialStepEventArgs (Tutorial.TutorialStep step) {		
		this.step = step; 
    }
	
	public Tutorial.TutorialStep Step {
		get {
			return step;
		}
	}
}
