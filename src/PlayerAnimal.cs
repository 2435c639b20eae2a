/*
 * Concrete Player type with no behaviour of its own.
 */
using UnityEngine;

public class PlayerAnimal : Player
{
	public PlayerAnimal(){}
}
