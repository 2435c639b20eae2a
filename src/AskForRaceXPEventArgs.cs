/*
 * Queries race experience: the sender raises it empty and a handler writes RaceXP back.
 */
using UnityEngine;
using System; //Use to call 'EventArgs'

public class AskForRaceXPEventArgs : EventArgs
{
#region fields
	//Declare var
	private float raceXP;

#endregion fields
	/// <summary>
	/// RaceXP stays zero if no handler sets it.
	/// </summary>
	public AskForRaceXPEventArgs()
	{	raceXP = 0.0f;	}
#region properties
	public float RaceXP{get{	return raceXP;}set{raceXP = value;}}
#endregion properties	
}
