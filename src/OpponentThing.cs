/*
 * Opponent subtype with no members of its own, using base behaviour unchanged.
 */
using UnityEngine;

public class OpponentThing : Opponent
{
}
