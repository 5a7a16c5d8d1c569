// Stand-in for NGUI's helpers: EventDelegate, UIEventTrigger, UICamera, NGUIMath, NGUITools, atlases, fonts and popup lists.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A callback kept in a widget's event list: a delegate, or a method named on a behaviour (a
/// prefab's serialized event, copied with the prefab). A one-shot delegate leaves its list the
/// first time it runs.
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot = false;

    Callback mCallback;
    MonoBehaviour mTarget;
    string mMethodName;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName))
        {
            return false;
        }
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo mi = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (mi != null)
            {
                mi.Invoke(mTarget, null);
                return true;
            }
        }
        Debug.LogError("EventDelegate: no method " + mMethodName + " on " + mTarget.GetType().Name);
        return false;
    }

    public override bool Equals(object obj)
    {
        Callback cb = obj as Callback;
        if (cb != null)
        {
            return mCallback == cb;
        }
        EventDelegate del = obj as EventDelegate;
        if (del == null)
        {
            return false;
        }
        if (mCallback != null || del.mCallback != null)
        {
            return mCallback == del.mCallback;
        }
        return ReferenceEquals(mTarget, del.mTarget) && mMethodName == del.mMethodName;
    }

    public override int GetHashCode()
    {
        return mCallback != null ? mCallback.GetHashCode() : (mMethodName != null ? mMethodName.GetHashCode() : 0);
    }

    /// <summary>
    /// Runs every delegate of the list. The list may change while it runs: a delegate taken out
    /// by an earlier one is skipped, one put in runs next time.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null || list.Count == 0)
        {
            return;
        }
        EventDelegate[] copy = list.ToArray();
        for (int i = 0; i < copy.Length; i++)
        {
            EventDelegate del = copy[i];
            if (del == null || !list.Contains(del))
            {
                continue;
            }
            if (del.oneShot)
            {
                list.Remove(del);
            }
            del.Execute();
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null || callback == null)
        {
            return null;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Equals(callback))
            {
                return list[i];
            }
        }
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        list.Clear();
        return Add(list, callback);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return false;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Equals(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}

/// <summary>
/// NGUI's event trigger: the events its prefab gives it run on the object's touch (a click here).
/// </summary>
public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}

/// <summary>
/// NGUI's event camera. Nothing is rendered or ray-cast here: the static state is what the
/// input side (the player's typed commands) last set.
/// </summary>
public class UICamera : MonoBehaviour
{
    public static Camera currentCamera;
    public static GameObject hoveredObject;
    public static Vector2 lastTouchPosition = Vector2.zero;
}

public static class NGUIMath
{
    /// <summary>
    /// Offset of a pivot inside its rectangle: x 0 left .. 1 right, y 0 bottom .. 1 top.
    /// </summary>
    public static Vector2 GetPivotOffset(UIWidget.Pivot pivot)
    {
        int p = (int)pivot;
        return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
    }

    /// <summary>
    /// Leaves the object out of content bounds (a scroll view's extent); with includeChildren
    /// everything under it too.
    /// </summary>
    public static void AddContentIgnoreMark(GameObject go, bool includeChildren)
    {
        if (go == null)
        {
            return;
        }
        UIContentIgnoreMark mark = go.GetComponent<UIContentIgnoreMark>();
        if (mark == null)
        {
            mark = go.AddComponent<UIContentIgnoreMark>();
        }
        mark.includeChildren = mark.includeChildren || includeChildren;
    }

    /// <summary>
    /// Whether a mark leaves t out: its own mark, or a mark with children on a parent below root.
    /// </summary>
    public static bool IsContentIgnored(Transform t, Transform root)
    {
        for (Transform p = t; p != null && p != root; p = p.parent)
        {
            UIContentIgnoreMark mark = p.GetComponent<UIContentIgnoreMark>();
            if (mark != null && (p == t || mark.includeChildren))
            {
                return true;
            }
        }
        return false;
    }
}

/// <summary>
/// The mark NGUIMath.AddContentIgnoreMark puts on an object.
/// </summary>
public class UIContentIgnoreMark : MonoBehaviour
{
    public bool includeChildren = false;
}

public static class NGUITools
{
    /// <summary>
    /// The first T on the object or on one of its parents.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    /// <summary>
    /// A copy of the prefab under parent, at the parent's origin, on its layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        Attach(parent, go);
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null)
        {
            return;
        }
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    public static void Destroy(UnityEngine.Object obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject go = obj as GameObject;
        if (go != null)
        {
            go.transform.SetParent(null, false);
        }
        UnityEngine.Object.Destroy(obj);
    }
}

/// <summary>
/// One sprite of an atlas: its rectangle in the atlas texture and its borders.
/// </summary>
public class UISpriteData
{
    public string name = "Sprite";
    public int x = 0;
    public int y = 0;
    public int width = 0;
    public int height = 0;
    public int borderLeft = 0;
    public int borderRight = 0;
    public int borderTop = 0;
    public int borderBottom = 0;

    public void CopyFrom(UISpriteData sd)
    {
        if (sd != null)
        {
            name = sd.name;
            x = sd.x;
            y = sd.y;
            width = sd.width;
            height = sd.height;
            CopyBorderFrom(sd);
        }
    }

    public void CopyBorderFrom(UISpriteData sd)
    {
        if (sd != null)
        {
            borderLeft = sd.borderLeft;
            borderRight = sd.borderRight;
            borderTop = sd.borderTop;
            borderBottom = sd.borderBottom;
        }
    }
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string spriteName)
    {
        for (int i = 0; i < spriteList.Count; i++)
        {
            if (spriteList[i] != null && spriteList[i].name == spriteName)
            {
                return spriteList[i];
            }
        }
        return null;
    }
}

/// <summary>
/// A bitmap font asset; no glyphs are drawn here.
/// </summary>
public class UIFont : MonoBehaviour
{
}

public class UIPopupList : MonoBehaviour
{
    public UIAtlas atlas { get; set; }
    public UIFont bitmapFont { get; set; }
    public UnityEngine.Object ambigiousFont { get; set; }
}
