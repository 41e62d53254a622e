using System;
using UnityEngine;

public static class UnityExtension
{
    /// <summary>
    /// The object's T, added first when it has none.
    /// </summary>
    public static T GetMissingComponent<T>(this GameObject go) where T : Component
    {
        T com = go.GetComponent<T>();
        if (com == null)
            com = go.AddComponent<T>();
        return com;
    }

    /// <summary>
    /// Calls cb with the object and then each object below it, active or not, parents first.
    /// </summary>
    public static void IterateGameObject(this GameObject go, Action<GameObject> cb)
    {
        cb(go);
        foreach (Transform child in go.transform)
            IterateGameObject(child.gameObject, cb);
    }

    /// <summary>
    /// Puts the object back at its parent's origin, unturned and at scale 1.
    /// </summary>
    public static void Reset(this GameObject go)
    {
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
    }

    public static float GetZRotAngle(this Quaternion q)
    {
        return q.eulerAngles.z;
    }
}
