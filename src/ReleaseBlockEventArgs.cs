/*
 * Immutable payload carrying the Block reference handed to the constructor, read through Block.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom ReleaseBlockEventArgs
/// </summary>
public class ReleaseBlockEventArgs: EventArgs
{
	private Block block;

	public ReleaseBlockEventArgs (Block block) {		
		this.block = block;
    }

	public Block Block {
		get {
			return block;
		}
	}
}
