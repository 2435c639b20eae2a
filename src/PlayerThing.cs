/*
 * Concrete Player type with no behaviour of its own.
 */
using UnityEngine;

public class PlayerThing : Player
{
	public PlayerThing(){}
}
