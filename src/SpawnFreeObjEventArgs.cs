/*
 * Pairs a PoolObj with a start lane. The constructor sets only the object, so LaneIni keeps Lane's
 * default value until a holder assigns it through the setter.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom Spawn FreeObj Args
/// </summary>
public class SpawnFreeObjEventArgs : EventArgs
{
	private PoolObj obj;
	private Lane laneIni;
	
	public SpawnFreeObjEventArgs(PoolObj obj)
	{		
		this.obj = obj;
    }
	
	public PoolObj Obj {
		get {
			return obj;
		}
	}

	public Lane LaneIni {
		get {
			return laneIni;
		}
		set {
			laneIni = value;
		}
	}
	
}
