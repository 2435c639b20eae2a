/*
 * Immutable payload carrying a single integer enemy id, set by the constructor and read through
 * EnemyID.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom GetItemSlipSteamEventArgs
/// </summary>
public class GetItemSlipSteamEventArgs : EventArgs
{
	private int enemyID;

	public GetItemSlipSteamEventArgs (int id) {		
		enemyID = id;		
    }

	public int EnemyID {
		get {
			return enemyID;
		}
	}
}
