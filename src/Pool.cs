/*
 * Keeps a list of pooled wrappers with no repeated Ids and hands out free ones. GetFreeObj scans
 * from a random start and wraps around, so repeated requests spread over the list. AddObj wraps a
 * GameObject and appends it.
 */
using System.Collections.Generic;

public class Pool
{
    private List<PoolObj> poolObjs;

    public Pool()
    {
        poolObjs = new List<PoolObj>();
    }

    // Get //

    public int Size
    {
        get
        {
            if (poolObjs == null) { return 0; }
            return poolObjs.Count;
        }
    }

    public PoolObj GetObj(int index)
    {
        // An index out of range, including -1 from an empty pool's Size - 1, gives null instead of
        // throwing.
        if (index >= 0 && index < poolObjs.Count)
        {
            return poolObjs[index];
        }
        return null;
    }

    public PoolObj GetFreeObj()
    {
        // With 3 objects and a start of 2, objects are checked in the order 2, 0, 1. A null result
        // means no object is free or the pool is empty, where the start is 0 and both loops skip.
        int index = UnityEngine.Random.Range(0, poolObjs.Count);
        for (int i = index; i < poolObjs.Count; i++)
        {
            if (poolObjs[i].Free)
            {
                return poolObjs[i];
            }
        }
        for (int i = 0; i < index; i++)
        { 
            if (poolObjs[i].Free)
            {
                return poolObjs[i];
            }
        }
        return null;
    }

    // Add //

    public void AddObj(UnityEngine.GameObject obj, PoolObjType type)
    {
        addPoolObj(new PoolObj(obj, type));
    }

    private void addPoolObj(PoolObj pobj)
    {
        // Adding a wrapper whose Id is already present is ignored.
        for (int i = 0; i < poolObjs.Count; i++)
        {
            if (poolObjs[i].Id == pobj.Id)
            {
                return;
            }
        }
        poolObjs.Add(pobj);
    }
}
