/*
 * Immutable event payload carrying an integer item id, a good-or-bad behaviour flag and a
 * transform. All three are set once by the constructor and read back through getter-only
 * properties.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom ConvertReductiveEventArgs
/// </summary>
public class ConvertReductiveEventArgs : EventArgs
{
	private bool goodBehaviour;
	private Transform myTransform;
	private int itemId;

	public ConvertReductiveEventArgs (int id, bool good, Transform myTransform) {		
		goodBehaviour = good;
		itemId = id;
		this.myTransform = myTransform;
    }

	public bool GoodBehaviour {
		get {
			return goodBehaviour;
		}
	}

	public Transform MyTransform {
		get {
			return myTransform;
		}
	}

	public int ItemId {
		get {
			return itemId;
		}
	}
}
