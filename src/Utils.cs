/*
 * Copies a prefab component and reparents the copy, keeping its world pose.
 */
using UnityEngine;

public static class Utils
{
    public static T InstantiateAndParent<T>(T prefab, Transform parent) where T : Component
    {
        var instance = Object.Instantiate(prefab);
        instance.transform.parent = parent;
        return instance;
    }
}
