/*
 * Carries the player to buy with coins as an int, fixed at construction and read-only afterwards.
 */
using UnityEngine;
using System; //Use to call 'EventArgs'

public class BuyPlayerWithCoinsEventArgs : EventArgs
{
#region fields
	//Declare var
	private int player;

#endregion fields
	public BuyPlayerWithCoinsEventArgs(int player)
	{	this.player = player;	}
#region properties
	public int Player{get{	return player;}}
#endregion properties	
}
