using UnityEngine;
using BelraVex;

/// <summary>
/// A particle effect shown in the UI: the asset at Path is loaded through the resource manager
/// and a copy put under the parent; the callback then gets the effect. Destroyed before the
/// asset comes, it releases the asset and puts nothing up.
/// </summary>
public class UIEffect
{
    private string mPath;
    private Transform mParent;
    private DelegateAddEffect mCallback;
    private GameObject mEffectObj = null;
    private bool mVisible = true;
    private bool mDestroyed = false;

    public UIEffect(string path, Transform parent, DelegateAddEffect callback, object param)
    {
        mPath = path;
        mParent = parent;
        mCallback = callback;
        if (!string.IsNullOrEmpty(path) && parent != null && BelraVexRoot.ResMgr != null)
        {
            BelraVexRoot.ResMgr.GetAsset(path, OnEffectLoaded);
        }
    }

    public string Path
    {
        get { return mPath; }
    }

    public bool IsDestroyed()
    {
        return mDestroyed;
    }

    void OnEffectLoaded(string path, object obj)
    {
        if (mDestroyed || mParent == null)
        {
            BelraVexRoot.ResMgr.ReleaseAsset(path, false);
            return;
        }
        GameObject prefab = obj as GameObject;
        if (prefab != null)
        {
            mEffectObj = Object.Instantiate(prefab) as GameObject;
            UEMonoTools.SetChildIdentity(mParent.gameObject, mEffectObj);
            mEffectObj.SetActive(mVisible);
        }
        if (mCallback != null)
        {
            mCallback(this);
        }
    }

    public void SetVisible(bool visible)
    {
        mVisible = visible;
        if (mEffectObj != null)
        {
            mEffectObj.SetActive(visible);
        }
    }

    public void Destory()
    {
        if (mDestroyed)
        {
            return;
        }
        mDestroyed = true;
        if (mEffectObj != null)
        {
            Object.Destroy(mEffectObj);
            mEffectObj = null;
            BelraVexRoot.ResMgr.ReleaseAsset(mPath, false);
        }
        mCallback = null;
    }
}
