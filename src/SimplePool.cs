using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of prefabs: Spawn activates an inactive instance of that prefab or makes a new
/// one, so OnEnable runs on every spawn; Despawn deactivates it back into its pool.
/// </summary>
public static class SimplePool
{
    // inactive instances of each prefab
    static Dictionary<GameObject, Stack<GameObject>> m_free = new Dictionary<GameObject, Stack<GameObject>>();
    // the prefab of each instance
    static Dictionary<GameObject, GameObject> m_prefab_of = new Dictionary<GameObject, GameObject>();

    public static void Preload(GameObject prefab, int count)
    {
        List<GameObject> objects = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            objects.Add(Spawn(prefab, Vector3.zero, Quaternion.identity));
        }
        foreach (GameObject obj in objects)
        {
            Despawn(obj);
        }
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        Stack<GameObject> free;
        if (!m_free.TryGetValue(prefab, out free))
        {
            free = new Stack<GameObject>();
            m_free[prefab] = free;
        }

        // instances destroyed by a scene change are dropped
        GameObject obj = null;
        while (obj == null && free.Count > 0)
        {
            obj = free.Pop();
        }

        if (obj == null)
        {
            obj = Object.Instantiate(prefab, position, rotation);
            m_prefab_of[obj] = prefab;
            return obj;
        }

        obj.transform.position = position;
        obj.transform.rotation = rotation;
        obj.SetActive(true);
        return obj;
    }

    public static void Despawn(GameObject obj)
    {
        GameObject prefab;
        if (!m_prefab_of.TryGetValue(obj, out prefab))
        {
            Object.Destroy(obj);
            return;
        }

        if (obj.activeSelf)
        {
            obj.SetActive(false);
            m_free[prefab].Push(obj);
        }
    }
}
