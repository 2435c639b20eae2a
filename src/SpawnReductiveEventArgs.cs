/*
 * Immutable payload pairing a PoolObj with a lane, both set by the constructor.
 */
using System;
using UnityEngine;

public class SpawnReductiveEventArgs : EventArgs
{
	private PoolObj poolObj;
	private Lane lane;
	
	public SpawnReductiveEventArgs (PoolObj p, Lane l) {		
		poolObj = p;
		lane = l;
	}
	
	public PoolObj PoolObj {
		get {
			return poolObj;
		}
	}
	
	public Lane Lane {
		get {
			return lane;
		}
	}
}
