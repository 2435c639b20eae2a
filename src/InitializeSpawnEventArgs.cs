/*
 * Wraps a list of SpawnObj for an event. The list reference is stored, not copied, so the sender
 * and every handler share the same list instance.
 */
using System;
using System.Collections.Generic;

public class InitializeSpawnEventArgs : EventArgs
{
	private List<SpawnObj> spawnList;

	public InitializeSpawnEventArgs(List<SpawnObj> spawnList)
	{		
		this.spawnList = spawnList;
    }

	public List<SpawnObj> SpawnList {
		get {
			return spawnList;
		}
	}

}
