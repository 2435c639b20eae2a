/*
 * Immutable payload for a hit on an opponent: a back-hit flag, a Vector3 contact point and the
 * opponent's transform. The Vector3 is a struct and is copied in, so later changes to the caller's
 * vector do not affect it.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom OpponentHitEventArgs
/// </summary>
public class OpponentHitEventArgs : EventArgs
{
	private bool backHit;
	private Vector3 contactPoint;
	private Transform myTransform;
	
	public OpponentHitEventArgs (bool backHit, Vector3 point, Transform myTransform) {		
		this.backHit = backHit;
		this.contactPoint = point;
		this.myTransform = myTransform;
    }

	public bool BackHit {
		get {
			return backHit;
		}
	}

	public Vector3 ContactPoint {
		get {
			return contactPoint;
		}
	}

	public Transform MyTransform {
		get {
			return myTransform;
		}
	}
}
