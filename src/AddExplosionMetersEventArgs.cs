/*
 * Carries a float explosion meter score, fixed at construction and read-only through Score.
 */
using UnityEngine;
using System; //Use to call 'EventArgs'

public class AddExplosionMetersEventArgs : EventArgs
{
#region fields
	private float score;
#endregion fields
	public AddExplosionMetersEventArgs(float p)
	{	score = p;	}
#region properties
	public float Score{get{	return score;}}
#endregion properties	
}
