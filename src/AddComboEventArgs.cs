/*
 * Carries an integer combo amount, set once by the constructor and read only through Amount.
 */
using UnityEngine;
using System; //Use to call 'EventArgs'

public class AddComboEventArgs : EventArgs
{
#region fields
	private int amount;
#endregion fields
	public AddComboEventArgs(int a)
	{	amount = a;	}
#region properties
	public int Amount{get{	return amount;}}
#endregion properties	
}
