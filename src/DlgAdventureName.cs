/*
 * Lists every title row, with held titles in normal colour and unheld ones greyed, and shows the
 * name of the title currently displayed. The use button sends a show or hide request for the
 * selected held title. OnShow clears the title red point and rebuilds mTitles from UIDataUtil. The
 * grid reads rows by index from that list, and mSelected is an index into it that is kept across
 * rebuilds.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Titles: every title row with whether the host holds it (and until when), the one shown, and
/// showing or hiding a held title (UEGSC2STitleSelect).
/// </summary>
public class DlgAdventureName : DlgPanel
{
    public DlgGridView TitleView;
    public UILabel CurTitleLabel;
    public DlgButton UseBtn;

    private List<UIDataTitle> mTitles = new List<UIDataTitle>();
    /// <summary>
    /// -1 means nothing is selected; OnUseClick checks it against mTitles because the list can
    /// shrink on a rebuild.
    /// </summary>
    private int mSelected = -1;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (UseBtn != null)
        {
            UseBtn.SetOnClickCallback(OnUseClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        if (UEGlobal.GetRedPointMan() != null)
        {
            UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Title, false);
        }
        UpdateView();
    }

    public void UpdateView()
    {
        mTitles.Clear();
        List<UIDataTitle> rows = UIDataUtil.GetLstTitle();
        if (rows != null)
        {
            mTitles.AddRange(rows);
        }
        UETitleMan titleMan = UETitleMan.Get();
        if (CurTitleLabel != null)
        {
            // A CurTitle that matches no row leaves the label empty.
            UIDataTitle cur = FindTitle(titleMan.CurTitle);
            CurTitleLabel.text = cur != null ? cur.name : string.Empty;
        }
        if (TitleView != null)
        {
            TitleView.Init(mTitles.Count, OnCreateTitle, OnSelectTitle);
            TitleView.UpdateView(mSelected);
        }
    }

    /// <summary>
    /// Linear search over the rows by ID; returns null when no row matches.
    /// </summary>
    UIDataTitle FindTitle(uint titleID)
    {
        for (int i = 0; i < mTitles.Count; i++)
        {
            if ((uint)mTitles[i].titleID == titleID)
            {
                return mTitles[i];
            }
        }
        return null;
    }

    // A title cell: its name, grey while the host doesn't hold it.
    void OnCreateTitle(DlgGridCell cell, int index)
    {
        UILabel label = cell.GetComponentInChildren<UILabel>();
        if (label == null || index >= mTitles.Count)
        {
            return;
        }
        label.text = mTitles[index].name;
        // Greyed when the host's held titles, keyed by ID, do not contain this row's ID.
        label.SetGray(!UETitleMan.Get().GetTitles().ContainsKey((uint)mTitles[index].titleID));
    }

    void OnSelectTitle(DlgGridCell cell, int index)
    {
        mSelected = index;
    }

    // Shows the chosen held title, or hides the shown one.
    void OnUseClick()
    {
        if (mSelected < 0 || mSelected >= mTitles.Count)
        {
            return;
        }
        uint titleID = (uint)mTitles[mSelected].titleID;
        if (!UETitleMan.Get().GetTitles().ContainsKey(titleID))
        {
            // A title that is not held shows the row's unlock text as an error and sends nothing.
            UEGlobal.ShowNotify(mTitles[mSelected].unlock, DlgTipMan.MessageType.ERROR);
            return;
        }
        UEGSC2STitleSelect cmd = new UEGSC2STitleSelect();
        // op 0 shows the title, 1 hides it
        cmd.op = (byte)(UETitleMan.Get().CurTitle == titleID ? 1 : 0);
        cmd.title = (int)titleID;
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            session.SendGameData(cmd);
        }
    }
}
