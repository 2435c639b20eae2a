/*
 * Immutable payload for an explosion: the exploding object's transform, whether the other party is
 * the player, and whether a boss is involved.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom OpponentExplosionEventArgs
/// </summary>
public class OpponentExplosionEventArgs : EventArgs
{
	private Transform myTransform;
	private bool otherIsPlayer;
	private bool isBoss;
	
	/// <summary>
	/// isBoss is optional and defaults to false, so two-argument calls describe a non-boss
	/// explosion.
	/// </summary>
	public OpponentExplosionEventArgs (Transform myTransform, bool otherIsPlayer, bool isBoss = false) {		
		this.myTransform = myTransform;
		this.otherIsPlayer = otherIsPlayer;
		this.isBoss = isBoss;
    }

	public Transform MyTransform {
		get {
			return myTransform;
		}
	}

	public bool OtherIsPlayer {
		get {
			return otherIsPlayer;
		}
	}

	public bool IsBoss {
		get {
			return isBoss;
		}
	}
}
