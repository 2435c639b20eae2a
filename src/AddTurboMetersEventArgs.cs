/*
 * Carries a float turbo meter score, fixed at construction and read-only through Score.
 */
using UnityEngine;
using System; //Use to call 'EventArgs'

public class AddTurboMetersEventArgs : EventArgs
{
#region fields
	private float score;
#endregion fields
	public AddTurboMetersEventArgs(float p)
	{	score = p;	}
#region properties
	public float Score{get{	return score;}}
#endregion properties	
}
