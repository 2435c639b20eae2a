/*
 * Asks for a free track block by theme and track id, and a handler answers by setting Obj on the
 * same instance.
 */
using UnityEngine;
using System; //Use to call 'EventArgs'

public class AskForFreeBlockEventArgs : EventArgs
{
#region fields
	//Declare vars
	private ThemeId themeID;
	private Block obj;
	private int trackID;

#endregion fields
	public AskForFreeBlockEventArgs(ThemeId themeID, int trackID)
	{	
		this.themeID = themeID;
		// Stays null unless a handler fills it in, so the sender can tell when no block was
		// supplied.
		obj = null;
		this.trackID = trackID;
	}
#region properties
	public ThemeId ThemeID{get{	return themeID;}}
	public int TrackID{get{	return trackID;}}
	public Block Obj{get{	return obj;}set{obj = value;}}
#endregion properties	
}
