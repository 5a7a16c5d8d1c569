/*
 * OnPostInit keeps the rows flagged to show whose time window contains the server's current time,
 * names one tab after each, and selects the first. OnSelectTab closes the page opened for the
 * previous tab and opens the page dialog whose layout matches the row's picture count, passing it
 * the row through SetData. The open page is held in mPage so a tab change or Close can shut it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What's new: a tab for each what's-new row shown now (isshow, between its begin and end time);
/// a row shows in the page layout DlgWhatsNew1..4 that fits its pictures (one to four).
/// </summary>
public class DlgWhatsNewMain : DlgPanel
{
    public DlgTabView _gridViewTab;

    private List<UIDataWhatsNew> mRows = new List<UIDataWhatsNew>();
    private DlgPanel mPage = null;

    public override void OnPostInit()
    {
        base.OnPostInit();
        // Server time, not the device clock, decides which rows are current; both ends of the
        // window are inclusive.
        DateTime now = UETimeUtil.GetServDateTime();
        List<UIDataWhatsNew> rows = UIDataUtil.GetLstWhatsNew();
        for (int i = 0; rows != null && i < rows.Count; i++)
        {
            if (rows[i].isshow && now >= rows[i].BeginDateTime && now <= rows[i].EndDateTime)
            {
                mRows.Add(rows[i]);
            }
        }
        if (_gridViewTab != null)
        {
            string[] names = new string[mRows.Count];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = mRows[i].name;
            }
            _gridViewTab.Init(names, OnSelectTab);
            // With no current rows, any index reaching OnSelectTab is out of range and only closes
            // the old page.
            _gridViewTab.UpdateView(0);
        }
    }

    static int PictureCount(UIDataWhatsNew row)
    {
        string[] pics = new string[] { row.Texture1, row.Texture2, row.Texture3, row.Texture4 };
        int count = 0;
        for (int i = 0; i < pics.Length; i++)
        {
            if (!string.IsNullOrEmpty(pics[i]))
            {
                count++;
            }
        }
        // Counts non-empty texture paths, not their positions, and clamps to 1..4, so a row with
        // no pictures uses the one-picture layout and a row with paths 1 and 3 set gives 2.
        return Mathf.Clamp(count, 1, 4);
    }

    void OnSelectTab(DlgGridCell cell, int index)
    {
        if (mPage != null)
        {
            mPage.Close();
            mPage = null;
        }
        if (index < 0 || index >= mRows.Count)
        {
            return;
        }
        UIDataWhatsNew row = mRows[index];
        switch (PictureCount(row))
        {
            case 1:
                DlgWhatsNew1 page1 = UEGlobal.GetUIMan().OpenDialog<DlgWhatsNew1>(false);
                page1.SetData(row);
                mPage = page1;
                break;
            case 2:
                DlgWhatsNew2 page2 = UEGlobal.GetUIMan().OpenDialog<DlgWhatsNew2>(false);
                page2.SetData(row);
                mPage = page2;
                break;
            case 3:
                DlgWhatsNew3 page3 = UEGlobal.GetUIMan().OpenDialog<DlgWhatsNew3>(false);
                page3.SetData(row);
                mPage = page3;
                break;
            default:
                DlgWhatsNew4 page4 = UEGlobal.GetUIMan().OpenDialog<DlgWhatsNew4>(false);
                page4.SetData(row);
                mPage = page4;
                break;
        }
    }

    public override void Close()
    {
        base.Close();
        if (mPage != null)
        {
            mPage.Close();
            mPage = null;
        }
    }
}
