/*
 * Copies the host's displayable buffs into a local list and sizes the grid to it. The cell
 * callback then reads by index from that snapshot rather than from the live buff list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's buffs beside its portrait, one DlgBuffCell each.
/// </summary>
public class DlgHostPlayerBuff : DlgChild
{
    public DlgGridView BuffView;

    private List<BuffInfo> mBuffs = new List<BuffInfo>();

    public override void OnShow()
    {
        base.OnShow();
        RefreshBuffUI();
    }

    public void RefreshBuffUI()
    {
        // The list is cleared each time, so a refresh after buffs expire drops them.
        mBuffs.Clear();
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null && host.LstBuffInfo != null)
        {
            for (int i = 0; i < host.LstBuffInfo.Count; i++)
            {
                if (host.LstBuffInfo[i] != null && host.LstBuffInfo[i].CanBuffDisplay())
                {
                    mBuffs.Add(host.LstBuffInfo[i]);
                }
            }
        }
        if (BuffView != null)
        {
            BuffView.Init(mBuffs.Count, OnCreateBuff, null);
            BuffView.UpdateView(-1);
        }
    }

    void OnCreateBuff(DlgGridCell cell, int index)
    {
        DlgBuffCell buffCell = cell.GetComponent<DlgBuffCell>();
        // Cells whose index is past the snapshot are left untouched.
        if (buffCell != null && index < mBuffs.Count)
        {
            buffCell.SetInfo(mBuffs[index]);
        }
    }

    // No buff is shown.
    public bool isEmpty()
    {
        // Reflects the last refresh, not the host's current buffs.
        return mBuffs.Count == 0;
    }
}
