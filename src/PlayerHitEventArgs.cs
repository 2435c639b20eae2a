/*
 * Immutable payload for a hit on the player: front and left flags, a copied Vector3 contact point
 * and a transform.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom PlayerHitEventArgs
/// </summary>
public class PlayerHitEventArgs : EventArgs
{
	private bool frontHit;
	private bool leftHit;
	private Vector3 contactPoint;
	private Transform myTransform;
	
	/// <summary>
	/// The constructor takes front before left, while the properties list LeftHit first. Two
	/// adjacent bools mean swapped arguments compile silently.
	/// </summary>
	public PlayerHitEventArgs (bool front, bool left, Vector3 point, Transform myTransform) {		
		frontHit = front;
		leftHit = left;
		contactPoint = point;
		this.myTransform = myTransform;
    }

	public bool LeftHit {
		get {
			return leftHit;
		}
	}

	public bool FrontHit {
		get {
			return frontHit;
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
