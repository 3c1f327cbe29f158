/*
 * Reuses prefab instances by id. pooledObjects maps ids to prefabs, and each id keeps its own list
 * of created copies; an inactive copy is handed out again before a new one is made.
 */
using UnityEngine;
using System.Collections.Generic;

public class AzuObjectPool : MonoBehaviour
{
    public static AzuObjectPool instance;
    public List<PoolObject> pooledObjects;

    private Dictionary<int, List<GameObject>> pool = new Dictionary<int, List<GameObject>>();

    void Awake()
    {
        // The last pool to wake becomes the shared instance.
        instance = this;
    }

    /// <summary>
    /// Places and activates a free copy of the pooled prefab id; a new one when none is free.
    /// </summary>
    public GameObject SpawnPooledObj(int id, Vector3 position, Quaternion rotation)
    {
        PoolObject entry = pooledObjects.Find(p => p.id == id);
        if (entry == null)
        {
            Debug.LogError("No pooled object with id " + id);
            return null;
        }
        if (!pool.ContainsKey(id))
        {
            pool[id] = new List<GameObject>();
        }
        // A copy is free once it is inactive; destroyed copies are skipped.
        GameObject obj = pool[id].Find(o => o != null && !o.activeSelf);
        if (obj == null)
        {
            obj = Instantiate(entry.prefab);
            obj.SetActive(false);
            pool[id].Add(obj);
        }
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        obj.SetActive(true);
        return obj;
    }

    [System.Serializable]
    public class PoolObject
    {
        public int id;
        public GameObject prefab;
    }
}
