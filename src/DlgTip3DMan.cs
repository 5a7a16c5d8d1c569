/*
 * Pools DlgTip3DCell objects and places floating tips at scene or UI positions. ShowTip rejects
 * empty messages, skips the tip while any listed exception dialog is shown, and converts the
 * position. It then calls CreateMessage, which takes a pooled cell, places it and starts its fade.
 * mCurCount tracks live tips: CreateCell raises it, and ReleaseTip, which cells call when their
 * fade ends, lowers it. OnInit has to run before any tip is requested.
 */
using System;
using BelraVex;
using UnityEngine;

public class DlgTip3DMan : DlgPanel
{
    [Serializable]
    public class TipProperty
    {
        public Color msgColor;
        public int bgWidth;
        public Color bgColor;

        public int tweenGroupID;
        public string[] ExceptDialogs;
        public string[] ShowObjNames;
        public string[] HideObjNames;
    }

    public GameObject CellRoot;

    public TipProperty ServantUpgradeProperty;
    public TipProperty SmallExpProperty;

    public Transform DefaultPos;//未指定飘字位置则飘在此处

    public float StayTime = 3;
    public float AlphaChangeTime = 1;

    /// <summary>
    /// Pool size, and the count above which new tips are refused.
    /// </summary>
    public int MaxCount = 10;
    private int mCurCount;

    GameObject mPromptCellPrefab;
    UIResPool mResPool;

    public override void OnInit()
    {
        base.OnInit();
        // The cell object inside this panel serves as the pool's template. It is deactivated so
        // that only pooled copies ever appear.
        mPromptCellPrefab = GetDialog<DlgTip3DCell>().gameObject;
        mPromptCellPrefab.transform.parent = this.transform;
        mPromptCellPrefab.SetActive(false);
        mResPool = new UIResPool(gameObject, mPromptCellPrefab, MaxCount);
    }

    void ShowTip(string msg, Vector3 pos, bool is3DPos, TipProperty property)
    {
        if (string.IsNullOrEmpty(msg))
        {
            UELogMan.LogError("msg cannot be null or empty !");
            return;
        }
        if (property == null)
            return;
        if (property.ExceptDialogs != null && property.ExceptDialogs.Length > 0)
        {
            for (int i = 0; i < property.ExceptDialogs.Length; i++)
            {
                if (string.IsNullOrEmpty(property.ExceptDialogs[i]))
                    continue;
                DlgPanel dp = UEGlobal.GetUIMan().GetDialog(property.ExceptDialogs[i]);
                if (dp != null && dp.IsShow())
                {
                    return;//屏蔽了界面
                }
            }
        }

        // A scene world position is projected to the screen through the main camera, given z 0,
        // and unprojected through the UI camera. If either camera is missing, the position is used
        // unchanged.
        if (!is3DPos)
        {
            //将场景世界坐标转换为ngui的世界坐标
            if (Camera.main != null && UICamera.currentCamera != null)
            {
                pos = Camera.main.WorldToScreenPoint(pos);
                pos.z = 0;
                pos = UICamera.currentCamera.ScreenToWorldPoint(pos);
            }
        }
        else
        {
            // For UI positions a zero vector means no position was given, and DefaultPos is used
            // in its place when it is assigned.
            if (pos == Vector3.zero && DefaultPos != null)
            {
                pos = DefaultPos.position;
            }
        }

        CreateMessage(msg, pos, property);
    }

    /// <summary>
    /// 仆从升级
    /// </summary>
    public void ShowServantUpgradeTip(Vector3 worldPos)
    {
        string msg = string.Format(UEGlobal.GetString("SERVANT_UPGRADE_LEVEL"));
        ShowTip(msg, worldPos, false, ServantUpgradeProperty);
    }

    /// <summary>
    /// 小怪掉落
    /// </summary>
    public void ShowSmallExpTip(Vector3 Pos2D, long expInc)
    {
        // For example, an expInc of 25 gives "EXP+25".
        string msg = "EXP+" + expInc;
        ShowTip(msg, Pos2D, true, SmallExpProperty);
    }

    protected void CreateMessage(string msg, Vector3 pos, TipProperty property)
    {
        // New tips are refused only once the live count is above MaxCount.
        if (mCurCount > MaxCount)
            return;
        
        DlgTip3DCell cell = CreateCell(msg, property);
        UEMonoTools.SetChildIdentity(CellRoot, cell.gameObject);
        // The world position is set after SetChildIdentity has parented the cell under CellRoot.
        cell.transform.position = pos;
        cell.StartToChange();
    }

    protected DlgTip3DCell CreateCell(string msg, TipProperty property)
    {
        DlgTip3DCell tipHander = null;
        if (mResPool != null)
        {
            GameObject go = mResPool.GetRes();
            go.SetActive(true);
            tipHander = go.GetComponent<DlgTip3DCell>();
            tipHander.Init(msg, property.msgColor, property.bgWidth, property.bgColor, property.tweenGroupID, 
                property.ShowObjNames, property.HideObjNames, StayTime, AlphaChangeTime);
            // Matched by the decrement in ReleaseTip, which the cell calls when its fade ends.
            mCurCount += 1;
        }

        return tipHander;
    }


    public int GetTipCount()
    {
        return mCurCount;
    }

    /// <summary>
    /// Returns the cell's object to the pool and lowers the live count. A null cell is ignored.
    /// </summary>
    public void ReleaseTip(DlgTip3DCell dlgTip3DCell)
    {
        if (dlgTip3DCell != null && mResPool != null)
        {
            mResPool.ReleaseRes(dlgTip3DCell.gameObject);
            mCurCount -= 1;
        }
    }
}
