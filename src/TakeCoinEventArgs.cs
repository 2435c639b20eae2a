/*
 * Immutable payload carrying the GameObject reference passed in, exposed as CoinObj.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom TakeCoinEventArgs
/// </summary>
public class TakeCoinEventArgs : EventArgs
{
	private GameObject coinObj;

	public TakeCoinEventArgs(GameObject obj)
	{		
		this.coinObj = obj;
    }

	public GameObject CoinObj {
		get {
			return coinObj;
		}
	}
}
