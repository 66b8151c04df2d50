/*
 * Helpers for activating, parenting and destroying scene objects. SetActive with true activates
 * the object, then activates its children recursively only if none of them is active yet; false
 * deactivates just the object. AddChild resets the new child's local position, rotation and scale
 * and copies the parent's layer.
 */
using UnityEngine;

public static class TWTools
{
    public static void SetActiveSelf(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    static void Activate(Transform t)
    {
        SetActiveSelf(t.gameObject, true);
        for (int i = 0, imax = t.childCount; i < imax; ++i)
        {
            Transform child = t.GetChild(i);
            // An active child ends the call here, leaving every child and its subtree unchanged.
            if (child.gameObject.activeSelf) return;
        }

        for (int i = 0, imax = t.childCount; i < imax; ++i)
        {
            Transform child = t.GetChild(i);
            Activate(child);
        }
    }

    static void Deactivate(Transform t)
    {
        SetActiveSelf(t.gameObject, false);
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (state)
        {
            Activate(go.transform);
        }
        else Deactivate(go.transform);
    }

    static public GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();

        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    static public GameObject AddChild(GameObject parent, GameObject prefab)
    {
        // When parent is null, the instance is returned without a parent.
        GameObject go = (GameObject)Object.Instantiate(prefab);

        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    static public void Destroy(Object obj)
    {
        if (obj != null)
        {
            // Play mode uses deferred Destroy; otherwise the object is removed immediately.
            if (Application.isPlaying)
            {
                Object.Destroy(obj);
            }
            else Object.DestroyImmediate(obj);
        }
    }

    static public void DestroyImmediate(Object obj)
    {
        if (obj != null)
        {
            // Decides by running in the editor rather than by play mode: immediate there, deferred
            // in a player.
            if (Application.isEditor)
            {
                Object.DestroyImmediate(obj);
            }
            else Object.Destroy(obj);
        }
    }
}
