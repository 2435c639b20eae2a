/*
 * Builds one Pool of inactive instances per configured object type over several frames, then
 * serves them through EventManager. A request event gets a free PoolObj of the asked type, and
 * separate spawn and release events flip that object's free flag. When a type's pool has no free
 * object, one more instance is made from a random prefab of that type and returned, so pools only
 * grow. Building starts in Awake while listeners attach in OnEnable, so a request for a type whose
 * pool is not built yet gets null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class PoolManager : MonoBehaviour
{
    [System.Serializable]
    public class PoolData
    {
        [System.Serializable]
        public class PrefabData
        {
            public GameObject prefab;
            public int amount;
        }

        public PoolObjType type;
        public List<PrefabData> prefabs;

        /// <summary>
        /// Sum of amount over all prefab entries; for example, amounts 5 and 3 give 8.
        /// </summary>
        public int TotalAmount
        {
            get
            {
                int q = 0;
                for (int i = 0; i < prefabs.Count; i++)
                {
                    q += prefabs[i].amount;
                }
                return q;
            }
        }
    }

    [HideInInspector]
    public GameCategory opponentsCategory;
    [HideInInspector]
    public GameAnimation opponentsAnimation;
    public List<PoolData> poolList;

    private Dictionary<PoolObjType, Pool> poolsByType;
    /// <summary>
    /// Instances are created at this point and stay inactive there until used.
    /// </summary>
    private Vector3 defaultPos = new Vector3(-1000, -1000, -1000);


    // Manage LifeCycle //

    private void Awake()
    {
        StartCoroutine(initializePools());
    }

    private void OnEnable()
    {
        addListeners();
    }

    private void OnDisable()
    {
        removeListeners();
    }


    // Event Handling //

    private void addListeners()
    {
        EventManager.AskForFreeObj += askForFreeObjHandler;
        EventManager.SpawnFreeObj += useObjHandler;
        EventManager.ReleaseObj += releaseObjHandler;
    }

    private void removeListeners()
    {
        EventManager.AskForFreeObj -= askForFreeObjHandler;
        EventManager.SpawnFreeObj -= useObjHandler;
        EventManager.ReleaseObj -= releaseObjHandler;
    }

    private IEnumerator initializePools()
    {
        // prepara el evento de actualizacion del progreso del load
        float loadingStep = 1f / (float)poolList.Count;

        poolsByType = new Dictionary<PoolObjType, Pool>();

        for (int i = 0; i < poolList.Count; i++)
        {
            PoolData poolData = poolList[i];
            Pool pool = createPool(poolData.prefabs, poolData.type);
            if (pool != null)
            {
                // A type may appear only once in poolList, since Dictionary.Add throws on a
                // repeated key. Entries without prefabs give a null pool and are left out, so
                // requests for that type get null.
                poolsByType.Add(poolData.type, pool);
            }

            // Dispara el evento de update del progreso del load
            EventManager.OnLoading(loadingStep);

            // Yielding after each entry spreads instantiation over one frame per entry.
            yield return 0;
        }
    }

    private Pool createPool(List<PoolData.PrefabData> prefabs, PoolObjType type)
    {
        Pool pool = null;
        if (prefabs != null && prefabs.Count > 0)
        {
            pool = new Pool();
            for (int i = 0; i < prefabs.Count; i++)
            {
                // An entry with a null prefab adds nothing. The others each add amount instances,
                // all into the same pool.
                if (prefabs[i].prefab != null)
                {
                    fillPool(pool, prefabs[i].prefab, prefabs[i].amount, type);
                }
            }
        }

        return pool;
    }

    private void fillPool(Pool pool, GameObject prefab, int amount, PoolObjType type)
    {
        for (int i = 0; i < amount; i++)
        {
            GameObject obj = Object.Instantiate(prefab, defaultPos, Quaternion.identity) as GameObject;

            // Specific config
            if (type == PoolObjType.Opponent)
            {
                obj.GetComponent<Opponent>().behaviour = Opponent.OpponentBehaviour.Normal;
            }
            else if(type == PoolObjType.Opponent_Slow)
            {
                obj.GetComponent<Opponent>().behaviour = Opponent.OpponentBehaviour.Slow;
            }

            // Add to Pool
            obj.name = type.ToString() + "[" + pool.Size + "]_" + prefab.name;
            obj.SetActive(false);
            pool.AddObj(obj, type);
        }
    }


    /// <summary>
    /// Returns null for a type with no pool. Otherwise it returns a free object, growing the pool
    /// by one when none is free. The object stays marked free until a SpawnFreeObj event uses it.
    /// </summary>
    private PoolObj getFreeObj(PoolObjType type)
    {
        Pool pool = null;
        if (poolsByType.TryGetValue(type, out pool))
        {
            PoolObj pobj = pool.GetFreeObj();
            if (pobj == null)
            {
                pobj = increasePool(type, pool);
            }
            return pobj;
        }
        return null;
    }

    private void askForFreeObjHandler(object sender, AskForFreeObjEventArgs e)
    {
        // The result goes back through the event args rather than a return value.
        e.Obj = getFreeObj(e.Type);
    }

    private void useObjHandler(object sender, SpawnFreeObjEventArgs e)
    {
        if(e.Obj != null)
            e.Obj.UseObj();
    }

    private void releaseObjHandler(object sender, ReleaseObjEventArgs e)
    {
        if (e.Obj != null)
            e.Obj.ReleaseObj();
    }

    /// <summary>
    /// The new object ends up last because PoolObj Ids come from an increasing counter, so Pool's
    /// duplicate check never drops it and Size - 1 indexes it. A null prefab adds nothing and gives
    /// null.
    /// </summary>
    private PoolObj increasePool(PoolObjType type, Pool pool)
    {
        GameObject obj = getPrefab(type);

        if (obj != null)
        {
            fillPool(pool, obj, 1, type);
            return pool.GetObj(pool.Size - 1);
        }

        return null;
    }

    private GameObject getPrefab(PoolObjType type)
    {
        for (int i = 0; i < poolList.Count; i++)
        {
            PoolData data = poolList[i];
            if (data.type == type)
            {
                // Only the first entry of the type is used, and each of its prefabs is equally
                // likely whatever its amount.
                int index = Random.Range(0, data.prefabs.Count);
                return data.prefabs[index].prefab;
            }
        }
        return null;
    }

    public List<GameObject> GetAllPrefab(PoolObjType type)
    {
        // Collects prefabs from every entry of the type, keeping null slots and repeats. An
        // unknown type gives an empty list.
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < poolList.Count; i++)
        {
            PoolData data = poolList[i];
            if (data.type == type)
            {
                for (int j = 0; j < data.prefabs.Count; j++)
                {
                    list.Add(data.prefabs[j].prefab);
                }
            }
        }
        return list;
    }
}
