using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that hands out copies of its prefabs by name and takes them back for reuse.
/// </summary>
public class ObjectPooler : MonoBehaviour
{
    public static ObjectPooler instance;

    public List<GameObject> prefabs;

    private List<GameObject> pool = new List<GameObject>();

    void Awake()
    {
        instance = this;
    }

    // A pooled copy of the prefab of that name, or a new copy when none is free.
    public GameObject GetObjectByName(string name, bool activate)
    {
        GameObject obj = pool.Find(pooled => pooled.name == name);
        if (obj != null)
        {
            pool.Remove(obj);
        }
        else
        {
            obj = Instantiate(prefabs.Find(prefab => prefab.name == name));
            // Named like its prefab so it is found by that name once pooled.
            obj.name = name;
        }
        obj.SetActive(activate);
        return obj;
    }

    public void AddToPool(GameObject obj)
    {
        obj.SetActive(false);
        pool.Add(obj);
    }
}
