/*
 * Prefabs are loaded from Resources under "Effect/" on their first request and cached by path, so
 * later spawns of the same name only instantiate. Init must run before SpawnObject, since it
 * creates the cache.
 */
using System.Collections.Generic;
using ClientCore;
using UnityEngine;

public enum PREFAB_TYPE
{
    EFFECT,
}

/// <summary>
/// Instantiates prefabs by name from their Resources folder, loading each prefab once.
/// </summary>
public class PrefabPoolManager : TSingleton<PrefabPoolManager>
{
    private Dictionary<string, GameObject> _prefabs;

    public void Init()
    {
        _prefabs = new Dictionary<string, GameObject>();
    }

    public GameObject SpawnObject(string name, PREFAB_TYPE type)
    {
        string path = "Effect/" + name;
        GameObject prefab;
        if (!_prefabs.TryGetValue(path, out prefab))
        {
            prefab = Resources.Load<GameObject>(path);
            _prefabs[path] = prefab;
        }
        return Object.Instantiate(prefab);
    }

}
