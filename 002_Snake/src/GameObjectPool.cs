using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of prefabs for reuse: AcquireLocal hands out a released copy of the prefab, active again,
/// before it makes a new one; Release deactivates a copy and keeps it for the next AcquireLocal of
/// its prefab. Copies destroyed meanwhile (with their scene) are skipped.
/// </summary>
public class GameObjectPool
{
    private static GameObjectPool m_instance;

    public static GameObjectPool Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObjectPool();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// The prefab of each copy handed out, and the released copies of each prefab.
    /// </summary>
    private Dictionary<GameObject, GameObject> m_dicPrefabs = new Dictionary<GameObject, GameObject>();
    private Dictionary<GameObject, Stack<GameObject>> m_dicReleased = new Dictionary<GameObject, Stack<GameObject>>();

    public GameObject AcquireLocal(GameObject prefab)
    {
        GameObject go = TakeReleased(prefab);
        if (go == null)
        {
            go = Object.Instantiate(prefab);
            m_dicPrefabs.Add(go, prefab);
        }
        go.SetActive(true);
        return go;
    }

    public GameObject AcquireLocal(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        GameObject go = TakeReleased(prefab);
        if (go == null)
        {
            go = Object.Instantiate(prefab, position, rotation) as GameObject;
            m_dicPrefabs.Add(go, prefab);
        }
        else
        {
            go.transform.position = position;
            go.transform.rotation = rotation;
        }
        go.SetActive(true);
        return go;
    }

    private GameObject TakeReleased(GameObject prefab)
    {
        Stack<GameObject> released;
        if (m_dicReleased.TryGetValue(prefab, out released))
        {
            while (released.Count > 0)
            {
                GameObject go = released.Pop();
                if (go != null)
                {
                    return go;
                }
                m_dicPrefabs.Remove(go);
            }
        }
        return null;
    }

    public void Release(GameObject go)
    {
        go.SetActive(false);
        GameObject prefab;
        if (!m_dicPrefabs.TryGetValue(go, out prefab))
        {
            return;
        }
        Stack<GameObject> released;
        if (!m_dicReleased.TryGetValue(prefab, out released))
        {
            released = new Stack<GameObject>();
            m_dicReleased.Add(prefab, released);
        }
        released.Push(go);
    }
}
