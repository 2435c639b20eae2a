/*
 * Immutable payload carrying one transform, exposed as ParticleParent and set by the constructor.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom OpponentShotEventArgs
/// </summary>
public class OpponentShotEventArgs : EventArgs
{
	private Transform particleParent;

	public OpponentShotEventArgs (Transform p) {		
		particleParent = p;
    }

	public Transform ParticleParent {
		get {
			return particleParent;
		}
	}
}
