/*
 * Wraps a list of XPLevel for an event. The reference is stored as given, so changes made through
 * LevelList affect the caller's list.
 */
using System;
using System.Collections.Generic;

public class InitializeXPLevelsEventArgs : EventArgs
{
	private List<XPLevel> levelList;
	
	public InitializeXPLevelsEventArgs(List<XPLevel> levelList)
	{		
		this.levelList = levelList;
    }
	
	public List<XPLevel> LevelList {
		get {
			return levelList;
		}
	}
	
}
