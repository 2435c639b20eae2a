/*
 * Immutable payload carrying the GameObject reference passed in, exposed as TurboObj.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom TakeTurboEventArgs
/// </summary>
public class TakeTurboEventArgs : EventArgs
{
	private GameObject turboObj;

	public TakeTurboEventArgs (GameObject obj) {		
		turboObj = obj;		
    }

	public GameObject TurboObj {
		get {
			return turboObj;
		}
	}
}
