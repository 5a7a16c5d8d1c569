using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Head plates are reused: an object takes one from the pool and gives it back when its model
/// goes or it is released.
/// </summary>
public class UEHeadDlgManPool
{
    private static UEHeadDlgManPool msInstance;

    private Stack<UEHeadDlgMan> mFree = new Stack<UEHeadDlgMan>();
    private Dictionary<UEObject, UEHeadDlgMan> mUsed = new Dictionary<UEObject, UEHeadDlgMan>();

    public static UEHeadDlgManPool GetInstance()
    {
        if (msInstance == null)
        {
            msInstance = new UEHeadDlgManPool();
        }
        return msInstance;
    }

    // The object's plate, taken from the pool when it has none
    public UEHeadDlgMan GetObjHead(UEObject obj)
    {
        UEHeadDlgMan head;
        if (mUsed.TryGetValue(obj, out head))
        {
            return head;
        }
        // a plate destroyed with its model is not reused
        head = null;
        while (head == null && mFree.Count > 0)
        {
            head = mFree.Pop();
        }
        if (head == null)
        {
            GameObject go = new GameObject("HeadDlg");
            Object.DontDestroyOnLoad(go);
            head = go.AddComponent<UEHeadDlgMan>();
        }
        mUsed.Add(obj, head);
        return head;
    }

    public void ReleaseObjHeadRef(UEObject obj)
    {
        UEHeadDlgMan head;
        if (obj == null || !mUsed.TryGetValue(obj, out head))
        {
            return;
        }
        mUsed.Remove(obj);
        if (head != null)
        {
            head.Clear();
            mFree.Push(head);
        }
    }
}
