/*
 * Carries a single boss flag, fixed at construction.
 */
using System;

public class SaveMeEventArgs : EventArgs
{
	private bool boss;

	public SaveMeEventArgs (bool boss) {
		this.boss = boss;
	}
	
	public bool Boss {
		get {
			return boss;
		}
	}
}
