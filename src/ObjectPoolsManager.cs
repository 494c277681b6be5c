using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pool per prefab. Instantiate reuses an object that was returned to the prefab's pool (or
/// makes a new copy); Destroy returns an object, inactive, after a delay; DestroyAll returns all
/// copies of a prefab. Copies destroyed by a scene load are dropped from the pools.
/// </summary>
public static class ObjectPoolsManager
{
    private class Pool
    {
        public List<GameObject> m_all = new List<GameObject>();
        public List<GameObject> m_free = new List<GameObject>();

        public void DropDestroyed()
        {
            m_all.RemoveAll(o => o == null);
            m_free.RemoveAll(o => o == null);
        }
    }

    /// <summary>
    /// Runs the delayed returns. It lives in the current scene, so a scene load ends the pending
    /// returns together with the objects they would return.
    /// </summary>
    private class PoolsRunner : MonoBehaviour
    {
    }

    private static readonly Dictionary<GameObject, Pool> s_pools =
        new Dictionary<GameObject, Pool>(ReferenceEqualityComparer.Instance);
    private static PoolsRunner s_runner;

    public static GameObject Instantiate(GameObject prefab)
    {
        GameObject obj = TakeFree(prefab);
        if (obj == null)
        {
            obj = Object.Instantiate(prefab);
            GetPool(prefab).m_all.Add(obj);
        }
        else
        {
            obj.SetActive(prefab.activeSelf);
        }
        return obj;
    }

    public static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent)
    {
        GameObject obj = TakeFree(prefab);
        if (obj == null)
        {
            obj = Object.Instantiate(prefab, position, rotation, parent);
            GetPool(prefab).m_all.Add(obj);
        }
        else
        {
            // Placed before activation so OnEnable sees the new position.
            obj.transform.SetParent(parent);
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            obj.SetActive(prefab.activeSelf);
        }
        return obj;
    }

    /// <summary>
    /// Deactivates obj and returns it to the prefab's pool after delay seconds (at once for 0).
    /// </summary>
    public static void Destroy(GameObject prefab, GameObject obj, float delay)
    {
        if (obj == null)
        {
            return;
        }

        if (delay <= 0)
        {
            Return(prefab, obj);
            return;
        }

        if (s_runner == null)
        {
            s_runner = new GameObject("ObjectPoolsRunner").AddComponent<PoolsRunner>();
        }
        s_runner.StartCoroutine(WaitToReturn(prefab, obj, delay));
    }

    /// <summary>
    /// Returns every live copy of the prefab to its pool.
    /// </summary>
    public static void DestroyAll(GameObject prefab)
    {
        Pool pool;
        if (prefab == null || !s_pools.TryGetValue(prefab, out pool))
        {
            return;
        }

        pool.DropDestroyed();
        foreach (GameObject obj in pool.m_all)
        {
            Return(prefab, obj);
        }
    }

    private static IEnumerator WaitToReturn(GameObject prefab, GameObject obj, float delay)
    {
        yield return new WaitForSeconds(delay);
        Return(prefab, obj);
    }

    private static void Return(GameObject prefab, GameObject obj)
    {
        if (obj == null)
        {
            return;
        }

        obj.SetActive(false);
        Pool pool = GetPool(prefab);
        if (!pool.m_all.Contains(obj))
        {
            pool.m_all.Add(obj);
        }
        if (!pool.m_free.Contains(obj))
        {
            pool.m_free.Add(obj);
        }
    }

    private static GameObject TakeFree(GameObject prefab)
    {
        Pool pool = GetPool(prefab);
        pool.DropDestroyed();
        if (pool.m_free.Count == 0)
        {
            return null;
        }

        GameObject obj = pool.m_free[pool.m_free.Count - 1];
        pool.m_free.RemoveAt(pool.m_free.Count - 1);
        return obj;
    }

    private static Pool GetPool(GameObject prefab)
    {
        Pool pool;
        if (!s_pools.TryGetValue(prefab, out pool))
        {
            pool = new Pool();
            s_pools.Add(prefab, pool);
        }
        return pool;
    }
}
