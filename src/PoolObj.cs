/*
 * Wraps a pooled GameObject with its type, a unique Id and a free flag. Objects start free; UseObj
 * marks them taken and ReleaseObj frees them again.
 */
using UnityEngine;

public class PoolObj
{
    private static int NumInstances = 0;

    private int id;
    private GameObject obj;
    private bool free;
    private PoolObjType type;

    public PoolObj(GameObject obj, PoolObjType type)
    {
        // The counter is shared by all instances, so Ids run 0, 1, 2 in creation order.
        id = NumInstances++;
        this.obj = obj;
        this.free = true;
        this.type = type;
    }

    public int Id
    {
        get { return id; }
    }

    public GameObject Obj
    {
        get { return obj; }
    }

    public bool Free
    {
        get { return free; }
    }

    public PoolObjType Type
    {
        get { return type; }
    }

    public void UseObj()
    {
        free = false;
    }

    public void ReleaseObj()
    {
        free = true;
    }
}
