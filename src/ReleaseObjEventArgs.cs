using System;

/// <summary>
/// Custom Release Obj Args
/// </summary>
public class ReleaseObjEventArgs : EventArgs
{
	private PoolObj obj;
	
	public ReleaseObjEventArgs (PoolObj obj) {		
		this.obj = obj;		
    }
	
	public PoolObj Obj {
		get {
			return obj;
		}
	}
}
