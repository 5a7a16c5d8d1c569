using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of a prefab under a parent, reused: GetRes hands out a kept copy or a new one,
/// ReleaseRes hides a copy and keeps it, up to maxCount kept; more are destroyed.
/// </summary>
public class UIResPool
{
    private GameObject mParent;
    private GameObject mPrefab;
    private int mMaxCount;
    private Stack<GameObject> mFree = new Stack<GameObject>();

    public UIResPool(GameObject parent, GameObject prefab, int maxCount)
    {
        mParent = parent;
        mPrefab = prefab;
        mMaxCount = maxCount;
    }

    public GameObject GetRes()
    {
        while (mFree.Count > 0)
        {
            GameObject go = mFree.Pop();
            if (go != null)
            {
                return go;
            }
        }
        GameObject copy = Object.Instantiate(mPrefab) as GameObject;
        UEMonoTools.SetChildIdentity(mParent, copy);
        copy.name = mPrefab.name;
        return copy;
    }

    public void ReleaseRes(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        if (mFree.Count >= mMaxCount)
        {
            Object.Destroy(go);
            return;
        }
        go.SetActive(false);
        mFree.Push(go);
    }
}
