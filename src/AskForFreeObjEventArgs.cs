/*
 * Asks for a free pooled object of a given type, and a handler answers by setting Obj.
 */
using UnityEngine;
using System; //Use to call 'EventArgs'

public class AskForFreeObjEventArgs : EventArgs
{
#region fields
	//Declare vars
	private PoolObjType type;
	private PoolObj obj;

#endregion fields
	public AskForFreeObjEventArgs(PoolObjType type)
	{	
		this.type = type;
		// Null until a handler supplies an object.
		obj = null;
	}
#region properties
	public PoolObjType Type{get{	return type;}}
	public PoolObj Obj{get{	return obj;}set{obj = value;}}
#endregion properties	
}
