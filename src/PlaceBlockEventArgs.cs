/*
 * Immutable payload carrying the Block reference handed to the constructor.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom PlaceBlockEventArgs
/// </summary>
public class PlaceBlockEventArgs : EventArgs
{
	private Block block;

	public PlaceBlockEventArgs (Block block) {		
		this.block = block;
    }

	public Block Block {
		get {
			return block;
		}
	}
}
