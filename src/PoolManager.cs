/*
 * Keeps a static registry of reusable object pools, keyed by the PrefabName of each prefab's
 * PoolObject component. CreatePrefabPool registers a pool, Spawn takes an object from the matching
 * pool, and Despawn returns it. Objects with no registered pool are destroyed instead. Because the
 * registry is static, all callers share the same pools, and they remain until InitPrefabPools
 * clears them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoSingleton<PoolManager>
{
    public PoolManager() : base()
    {
    }

    /// <summary>
    /// Static, so every access goes to the same pools no matter which PoolManager instance is used;
    /// each key is a PoolObject.PrefabName, so one name maps to exactly one pool.
    /// </summary>
    private static Dictionary<string, PrefabPool> Pools = new Dictionary<string, PrefabPool>();
    //--------------------------------------------------------------------------------
    // 초기화코드     : 
    //--------------------------------------------------------------------------------
    public override void Init()
    {
    }

    private void OnLevelWasLoaded()
    {
    }

    //--------------------------------------------------------------------------------
    // 함수     :         초기화
    //--------------------------------------------------------------------------------
    private void InitializePrefabPools()
    {
    }

    //--------------------------------------------------------------------------------
    // Preload된 Prefab Pool을 초기화한다.
    // Pool의 Item이 Destroy가 되지않고 재사용될 예정일경우에만 사용한다.
    //--------------------------------------------------------------------------------
    public void InitPrefabPools()
    {
        // Only the name-to-pool entries are removed; nothing here destroys objects already
        // spawned, and after this every Spawn returns null until pools are created again.
        Pools.Clear();
    }

    //--------------------------------------------------------------------------------
    // 함수     :         PoolExists
    //--------------------------------------------------------------------------------
    public static bool PoolExists(string name)
    {
        return Pools.ContainsKey(name);
    }

    //--------------------------------------------------------------------------------
    // 함수     :         PoolExists
    //--------------------------------------------------------------------------------
    public static bool PoolExists(GameObject go)
    {
        // An object without a PoolObject component always reports false, even if a pool exists for
        // an equal name.
        PoolObject prefab = (PoolObject)go.GetComponent(typeof(PoolObject));
        if (prefab != null && Pools.ContainsKey(prefab.PrefabName))
        {
            return true;
        }
        return false;
    }

    //--------------------------------------------------------------------------------
    // 함수     :         Spawn
    //--------------------------------------------------------------------------------
    public static GameObject Spawn(string name)
    {
        PrefabPool tempPool;
        // TryGetValue does the lookup once; an unregistered name yields null, so callers must
        // check the result.
        if (Pools.TryGetValue(name, out tempPool))
        {
            return tempPool.Spawn();
        }
        return null;
    }

    //--------------------------------------------------------------------------------
    // 함수     :         Spawn
    //--------------------------------------------------------------------------------
    public static GameObject Spawn(GameObject go)
    {
        PoolObject prefab = (PoolObject)go.GetComponent(typeof(PoolObject));
        // Returns null when the object has no PoolObject or its PrefabName has no pool, so the
        // passed object itself is never spawned directly.
        if (prefab != null && PoolExists(prefab.PrefabName))
        {
            return Pools[prefab.PrefabName].Spawn();
        }
        return null;
    }


    //--------------------------------------------------------------------------------
    // 곧 사용할 애들(같은 프레임내에서 생성될 애들)은 미리 생셩해놔야한다...
    //--------------------------------------------------------------------------------
    public void CreatePrefabPool(GameObject go, int makeAllocCount)
    {
        PoolObject temp = go.GetComponent<PoolObject>();

        // A second call with an already registered PrefabName does nothing, so the first pool's
        // PreAlloc and limit settings stay in force.
        if (temp != null && !PoolExists(temp.PrefabName))
        {
            // All fields are assigned before pool.Awake() is called and before the pool is added
            // under its prefab's name.
            PrefabPool pool = new PrefabPool();
            pool.Prefab = temp;
            pool.PreAlloc = makeAllocCount;
            pool.Awake();
            Pools.Add(pool.Prefab.PrefabName, pool);
        }
    }

    //--------------------------------------------------------------------------------
    // 곧 사용할 애들(같은 프레임내에서 생성될 애들)은 미리 생셩해놔야한다...
    //--------------------------------------------------------------------------------
    public void CreatePrefabPool(GameObject go, int makeAllocCount, bool isLimit, int limitCount)
    {
        PoolObject temp = go.GetComponent<PoolObject>();

        if (temp != null && !PoolExists(temp.PrefabName))
        {
            PrefabPool pool = new PrefabPool();
            // Only this overload sets HardLimit and Limit; the other leaves them at PrefabPool's
            // defaults.
            pool.HardLimit = isLimit;
            pool.Limit = limitCount;
            pool.Prefab = temp;
            pool.PreAlloc = makeAllocCount;
            pool.Awake();
            Pools.Add(pool.Prefab.PrefabName, pool);
        }
    }

    //--------------------------------------------------------------------------------
    // 던져넣은 Obj를 제거한다.
    //--------------------------------------------------------------------------------
    public static void Despawn(GameObject go)
    {
        if (go == null)
            return;

        PoolObject poolObj = go.GetComponent<PoolObject>();

        // Objects that never came from a registered pool are destroyed outright rather than kept.
        if (poolObj == null || !PoolExists(poolObj.PrefabName)) // pool에서 Spawn한게아니면
        {
            UnityEngine.Object.Destroy(go);
        }
        else
        {
            // Hands the object back to the pool registered under its PrefabName for reuse instead
            // of destroying it.
            Pools[poolObj.PrefabName].Despawn(go);
        }
    }

    private void Update()
    {
    }
}
