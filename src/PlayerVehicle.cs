/*
 * Concrete Player type with no behaviour of its own.
 */
using UnityEngine;

public class PlayerVehicle : Player
{
	public PlayerVehicle(){}
}
