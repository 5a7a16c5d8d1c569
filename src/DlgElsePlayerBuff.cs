/*
 * Fills a grid with the displayable buffs of a given list, or of the host's selected target.
 * SetBuffInfo copies the buffs into mBuffs before it re-inits the grid, because OnCreateBuff reads
 * mBuffs by cell index.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The buffs of the host's target, one DlgBuffCell each, shown beside the target frame.
/// </summary>
public class DlgElsePlayerBuff : DlgChild
{
    public DlgGridView BuffView;

    private List<BuffInfo> mBuffs = new List<BuffInfo>();

    public void SetShow(bool show)
    {
        Show(show);
    }

    // buffs null takes the buffs of the host's target.
    public void SetBuffInfo(List<BuffInfo> buffs)
    {
        if (buffs == null)
        {
            UEHostPlayer host = UEGlobal.GetHostPlayer();
            // With no host, or no player for the selected target, buffs stays null and the grid is
            // emptied.
            UEPlayer target = host != null ? UEGlobal.GetPlayer(host.GetSelTarget()) : null;
            buffs = target != null ? target.LstBuffInfo : null;
        }
        mBuffs.Clear();
        // Only non-null buffs whose CanBuffDisplay passes are kept, so cell indexes follow mBuffs,
        // not the source list.
        for (int i = 0; buffs != null && i < buffs.Count; i++)
        {
            if (buffs[i] != null && buffs[i].CanBuffDisplay())
            {
                mBuffs.Add(buffs[i]);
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
        if (buffCell != null && index < mBuffs.Count)
        {
            buffCell.SetInfo(mBuffs[index]);
        }
    }
}
