using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The name part of a head plate, with the small sprites (team flag, robot ...) put before or
/// after the name.
/// </summary>
public class UEHeadDlgName : MonoBehaviour
{
    private List<UISprite> mFrontSps = new List<UISprite>();
    private List<UISprite> mBackSps = new List<UISprite>();

    // Adds a sprite before (front) or after the name; atlas null keeps the default atlas
    public UISprite AddHeadSP(string spriteName, bool front, UIAtlas atlas)
    {
        GameObject go = NGUITools.AddChild(gameObject);
        go.name = spriteName;
        UISprite sp = go.AddComponent<UISprite>();
        if (atlas != null)
        {
            sp.atlas = atlas;
        }
        sp.spriteName = spriteName;
        if (front)
        {
            mFrontSps.Add(sp);
        }
        else
        {
            mBackSps.Add(sp);
        }
        return sp;
    }

    public void DeleteHeadSp(UISprite sp)
    {
        if (sp == null)
        {
            return;
        }
        mFrontSps.Remove(sp);
        mBackSps.Remove(sp);
        Object.Destroy(sp.gameObject);
    }

    public void ClearHeadSp()
    {
        for (int i = 0; i < mFrontSps.Count; i++)
        {
            Object.Destroy(mFrontSps[i].gameObject);
        }
        for (int i = 0; i < mBackSps.Count; i++)
        {
            Object.Destroy(mBackSps[i].gameObject);
        }
        mFrontSps.Clear();
        mBackSps.Clear();
    }
}
