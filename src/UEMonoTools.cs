/*
 * Static helpers over Unity game objects: creating and instantiating, parenting at identity,
 * destroying objects or all children, swapping positions, and finding or removing components in
 * parents or children. The children lookups all go through GetComponentsInChildren, which filters
 * out the root's own components unless includeSelf is set. Most helpers return null or do nothing
 * for a null argument.
 */
using System.Collections.Generic;
using UnityEngine;

// Helpers for game objects and their components: find by name or in parents, make and destroy children
public class UEMonoTools
{
    public static GameObject NewGameObject()
    {
        return new GameObject();
    }

    public static GameObject NewGameObject(string name)
    {
        return new GameObject(name);
    }

    public static Object Instantiate(Object original)
    {
        // Null returns null without calling Unity's Instantiate.
        if (original == null)
        {
            return null;
        }
        return Object.Instantiate(original);
    }

    // A copy of prefab under parent, at the parent's origin.
    public static GameObject CreateChild(GameObject parent, GameObject prefab)
    {
        if (prefab == null)
        {
            return null;
        }
        // The copy is made even without a parent, and then stays at the root with the prefab's
        // transform.
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (parent != null)
        {
            SetChildIdentity(parent, go);
        }
        return go;
    }

    public static void Destroy(Object obj)
    {
        Destroy(obj, false);
    }

    public static void Destroy(Object obj, bool immediate)
    {
        if (obj == null)
        {
            return;
        }
        // Immediate destroys at once; otherwise Unity destroys the object at the end of the frame.
        if (immediate)
        {
            Object.DestroyImmediate(obj);
        }
        else
        {
            Object.Destroy(obj);
        }
    }

    public static void DestroyAllChildren(GameObject parent)
    {
        DestroyAllChildren(parent, false);
    }

    public static void DestroyAllChildren(GameObject parent, bool immediate)
    {
        if (parent == null)
        {
            return;
        }
        Transform t = parent.transform;
        // The walk runs backwards so detaching or destroying a child never shifts the index of one
        // not yet visited.
        for (int i = t.childCount - 1; i >= 0; i--)
        {
            GameObject child = t.GetChild(i).gameObject;
            if (!immediate)
            {
                // Taken off at once, so the parent counts no children from now on.
                child.transform.parent = null;
            }
            Destroy(child, immediate);
        }
    }

    public static void ExchangePosition(GameObject a, GameObject b)
    {
        if (a == null || b == null)
        {
            return;
        }
        // Local positions are swapped, so under different parents this does not swap world
        // positions.
        Vector3 pos = a.transform.localPosition;
        a.transform.localPosition = b.transform.localPosition;
        b.transform.localPosition = pos;
    }

    public static void SetChildIdentity(GameObject parent, GameObject child)
    {
        SetChildIdentity(parent, child, false);
    }

    // Puts child under parent at its origin, unrotated and unscaled; setLayer gives the child and
    // all under it the parent's layer.
    public static void SetChildIdentity(GameObject parent, GameObject child, bool setLayer)
    {
        if (parent == null || child == null)
        {
            return;
        }
        Transform t = child.transform;
        // The parent is set first, so the zero position, identity rotation and unit scale are
        // local to it.
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        if (setLayer)
        {
            SetLayer(t, parent.layer);
        }
    }

    static void SetLayer(Transform t, int layer)
    {
        // Recurses depth-first through every descendant.
        t.gameObject.layer = layer;
        for (int i = 0; i < t.childCount; i++)
        {
            SetLayer(t.GetChild(i), layer);
        }
    }

    public static T GetOrAddComponent<T>(GameObject go) where T : Component
    {
        // go is not checked for null; an existing T is reused, so at most one is added.
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        return comp;
    }

    // The nearest T on go's parents (and on go itself with includeSelf).
    public static T FindInParents<T>(GameObject go, bool includeSelf) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        // The walk starts at go with includeSelf, otherwise at its parent, and stops at the root,
        // so the first T found is the nearest.
        for (Transform t = includeSelf ? go.transform : go.transform.parent; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    public static T GetComponentInChildren<T>(GameObject go, bool includeInactive, bool includeSelf) where T : Component
    {
        T[] all = GetComponentsInChildren<T>(go, includeInactive, includeSelf);
        // Null when nothing passes the filter.
        return all.Length > 0 ? all[0] : null;
    }

    public static T[] GetComponentsInChildren<T>(GameObject go, bool includeInactive, bool includeSelf) where T : Component
    {
        List<T> list = new List<T>();
        if (go != null)
        {
            // Unity's search also returns go's own components; the loop drops them unless
            // includeSelf is set, and a null go gives an empty array.
            T[] all = go.GetComponentsInChildren<T>(includeInactive);
            for (int i = 0; i < all.Length; i++)
            {
                if (includeSelf || all[i].gameObject != go)
                {
                    list.Add(all[i]);
                }
            }
        }
        return list.ToArray();
    }

    public static T GetComponentInChildrenByName<T>(GameObject go, string name) where T : Component
    {
        return GetComponentInChildrenByName<T>(go, name, false);
    }

    // The first T under go (go itself too) on an object named name.
    public static T GetComponentInChildrenByName<T>(GameObject go, string name, bool includeInactive) where T : Component
    {
        T[] all = GetComponentsInChildren<T>(go, includeInactive, true);
        for (int i = 0; i < all.Length; i++)
        {
            // Names must match exactly, case included.
            if (all[i].gameObject.name == name)
            {
                return all[i];
            }
        }
        return null;
    }

    public static void RemoveComponentsInChildren<T>(GameObject go, bool includeInactive, bool includeSelf) where T : Component
    {
        T[] all = GetComponentsInChildren<T>(go, includeInactive, includeSelf);
        for (int i = 0; i < all.Length; i++)
        {
            // Removed at the end of the frame, since Object.Destroy defers.
            Object.Destroy(all[i]);
        }
    }
}
