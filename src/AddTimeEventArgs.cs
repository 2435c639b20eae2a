/*
 * Carries an extra time amount as a float, set once by the constructor and only read afterwards.
 */
using UnityEngine;
using System; //Use to call 'EventArgs'

public class AddTimeEventArgs : EventArgs
{
#region fields
	//Declare var
	private float extraTime;

#endregion fields
	public AddTimeEventArgs(float p)
	{	extraTime = p;	}
#region properties
	public float ExtraTime{get{	return extraTime;}}
#endregion properties	
}
