/*
 * Immutable payload carrying the GameObject reference passed in, exposed as Shot.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom ShotHitPlayerEventArgs
/// </summary>
public class ShotHitPlayerEventArgs : EventArgs
{
	private GameObject shot;

	public ShotHitPlayerEventArgs (GameObject go) {		
		shot = go;
    }

	public GameObject Shot {
		get {
			return shot;
		}
	}
}
