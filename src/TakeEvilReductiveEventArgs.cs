/*
 * Immutable payload carrying the transform handed to the constructor, read through MyTransform.
 */
using System;
using UnityEngine;

public class TakeEvilReductiveEventArgs : EventArgs
{
	private Transform myTransform;

	public TakeEvilReductiveEventArgs (Transform myTransform) {		
		this.myTransform = myTransform;
	}
	
	public Transform MyTransform {
		get {
			return myTransform;
		}
	}
}
