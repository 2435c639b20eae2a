/*
 * Carries a float combo meter score, fixed at construction and read-only through Score.
 */
using UnityEngine;
using System; //Use to call 'EventArgs'

public class AddComboMetersEventArgs : EventArgs
{
#region fields
	private float score;
#endregion fields
	public AddComboMetersEventArgs(float p)
	{	score = p;	}
#region properties
	public float Score{get{	return score;}}
#endregion properties	
}
