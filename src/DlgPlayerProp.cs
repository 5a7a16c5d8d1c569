/*
 * Shows the host player's stats in three grids: a main stat grid, an attack-attribute grid and a
 * defence-attribute grid. OnInit registers per-cell callbacks on each grid, and OnShow calls
 * UpdateView on all three. Each callback reads the host player and its ExtProp by cell index and
 * writes the text into the cell's "Value1" label. The tab view sets mIsShowdes, and ShowDes
 * applies that flag to every cell of all three grids, showing either the "Value" label or the
 * "Value1" label. Selecting a main-grid cell switches between tween groups 9 and 10.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgPlayerProp : DlgPanel
{
    public DlgSimpleGridView _gridView;
    public DlgSimpleGridView _gridView_AttrAttck;
    public DlgSimpleGridView _gridView_AttrDefence;
    public DlgSimpleTabView _tabView;

    /// <summary>
    /// When true, ShowDes shows each cell's "Value1" label and hides its "Value" label; when false
    /// it does the reverse. Only tab 0 sets it to true and only tab 1 sets it to false.
    /// </summary>
    private bool mIsShowdes = false;
    /// <summary>
    /// Last main-grid index handled by OnSelectCallBack. OnInit sets it to 1 to match tween group
    /// 9, which OnInit plays, so clicking cell 1 first changes nothing.
    /// </summary>
    private int selectedindex;

    public override void OnInit()
    {
        base.OnInit();

        _gridView.Init(OnInitCallBack, OnSelectCallBack);
        _gridView_AttrAttck.Init(OnAttrAttackInitCallBack);
        _gridView_AttrDefence.Init(OnAttrDefenceInitCallBack);

        _tabView.Init(SelectCellBack);
        _tabView.UpdateView(0);

        // Groups 10 and 9 are both reset and then group 9 is played, the same steps as
        // OnSelectCallBack's case 1. This keeps the opening visuals consistent with selectedindex
        // = 1.
        UEUITools.ResetTween(this.gameObject, 10, true, false);
        UEUITools.ResetTween(this.gameObject, 9, true, false);
        UEUITools.PlayTween(this.gameObject, 9, true, false);
        selectedindex = 1;


    }

    public override void OnShow() 
    {
        base.OnShow();
        _gridView.UpdateView();
        _gridView_AttrAttck.UpdateView();
        _gridView_AttrDefence.UpdateView();
    }

    /// <summary>
    /// Tab callback. It resets tween groups 1 and 2 first, so only the tab's own group plays. An
    /// index other than 0 or 1 leaves both groups reset and mIsShowdes unchanged, but ShowDes still
    /// re-applies the current flag.
    /// </summary>
    private void SelectCellBack(DlgGridCell cell, int index)
    {
        UEUITools.ResetTween(this.gameObject, 1, true, false);
        UEUITools.ResetTween(this.gameObject, 2, true, false);

        switch (index)
        {
            case 0:
                UEUITools.PlayTween(this.gameObject, 1, true, false);
                mIsShowdes = true;
                break;
            case 1:
                UEUITools.PlayTween(this.gameObject, 2, true, false);
                mIsShowdes = false;
                break;
        }

        ShowDes();
    }


    #region Callback
    /// <summary>
    /// Fills the main grid's "Value1" label for indices 0 to 21; any other index leaves the label
    /// untouched. If there is no host player or no ExtProp, it returns before touching the label.
    /// Ratios are shown as percentages, for example critDmgRatio 1.5 gives "150%". Indices 12 to 16
    /// map to master-string slots 0 to 4, and indices 17 to 21 map to resist-string slots 0 to 4.
    /// </summary>
    public void OnInitCallBack(DlgGridCell cell, int index)
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null || player.ExtProp == null)
            return;

        UILabel value = UEMonoTools.GetComponentInChildrenByName<UILabel>(cell.gameObject, "Value1");
        switch (index)
        {
            case 0: value.text = player.MaxHP.ToString(); break;
            case 1: value.text = player.ExtProp.dmgLow + "-" + player.ExtProp.dmgHigh; break;
            case 2: value.text = player.ExtProp.def.ToString(); break;
            case 3: value.text = player.ExtProp.attack.ToString(); break;
            case 4: value.text = player.ExtProp.armor.ToString(); break;
            case 5: value.text = player.ExtProp.luckDmgRate.ToString(); break;
            case 6: value.text = player.ExtProp.critRate.ToString(); break;
            case 7: value.text = player.ExtProp.impairCritRate.ToString(); break;
            case 8: value.text = (player.ExtProp.critDmgRatio * 100f).ToString() + "%"; break;
            case 9: value.text = (player.ExtProp.impairCritDmgRatio * 100f).ToString() + "%"; break;
            // The localized format receives the regen value as its first argument; hpGen is
            // indexed by the HPGEN_TYPE enum cast to int.
            case 10: value.text = string.Format(UEGlobal.GetString("SPEED_UNIT_HP"), player.ExtProp.hpGen[(int)HPGEN_TYPE.HP_TIME_ADD].ToString()); break;
            case 11: value.text = string.Format(UEGlobal.GetString("SPEED_UNIT_HP"), player.ExtProp.hpGen[(int)HPGEN_TYPE.HP_TIME_DEL].ToString()); break;
            case 12: value.text = UEGlobal.GetHostMatsterStr(0); break;
            case 13: value.text = UEGlobal.GetHostMatsterStr(1); break;
            case 14: value.text = UEGlobal.GetHostMatsterStr(2); break;
            case 15: value.text = UEGlobal.GetHostMatsterStr(3); break;
            case 16: value.text = UEGlobal.GetHostMatsterStr(4); break;
            case 17: value.text = UEGlobal.GetHostResistStr(0); break;
            case 18: value.text = UEGlobal.GetHostResistStr(1); break;
            case 19: value.text = UEGlobal.GetHostResistStr(2); break;
            case 20: value.text = UEGlobal.GetHostResistStr(3); break;
            case 21: value.text = UEGlobal.GetHostResistStr(4); break;
        }
    }

    /// <summary>
    /// Click handler for the main grid. It bails out if the host data is missing or the index is
    /// already selected. Otherwise it records the new index, and only indices 1 and 2 swap tweens,
    /// playing group 9 or group 10. For example, selecting 2, then 5, then 2 plays group 10, then
    /// no tween with selectedindex set to 5, then group 10 again.
    /// </summary>
    public void OnSelectCallBack(DlgGridCell cell, int index)
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null || player.ExtProp == null)
            return;
        UILabel value = UEMonoTools.GetComponentInChildrenByName<UILabel>(cell.gameObject, "Value1");

        if(index == selectedindex)
        {
            return;
        }
        
        selectedindex = index;
        switch(index)
        {
            case 1:
                UEUITools.ResetTween(this.gameObject, 10, true, false);
                UEUITools.ResetTween(this.gameObject, 9, true, false);
                UEUITools.PlayTween(this.gameObject, 9, true, false);
                break;
            case 2:
                UEUITools.ResetTween(this.gameObject, 10, true, false);
                UEUITools.ResetTween(this.gameObject, 9, true, false);
                UEUITools.PlayTween(this.gameObject, 10, true, false);
                break;
        }
    }

    /// <summary>
    /// Attack grid: cell index 0 to 4 shows propDmg at the same index; other indices leave the
    /// label as is.
    /// </summary>
    public void OnAttrAttackInitCallBack(DlgGridCell cell, int index)
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null || player.ExtProp == null)
            return;

        UILabel value = UEMonoTools.GetComponentInChildrenByName<UILabel>(cell.gameObject, "Value1");
        switch (index)
        {
            case 0: value.text = player.ExtProp.propDmg[0].ToString(); break;
            case 1: value.text = player.ExtProp.propDmg[1].ToString(); break;
            case 2: value.text = player.ExtProp.propDmg[2].ToString(); break;
            case 3: value.text = player.ExtProp.propDmg[3].ToString(); break;
            case 4: value.text = player.ExtProp.propDmg[4].ToString(); break;
        }
    }

    /// <summary>
    /// Defence grid: cell index 0 to 4 shows propDef at the same index; other indices leave the
    /// label as is.
    /// </summary>
    public void OnAttrDefenceInitCallBack(DlgGridCell cell, int index)
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null || player.ExtProp == null)
            return;

        UILabel value = UEMonoTools.GetComponentInChildrenByName<UILabel>(cell.gameObject, "Value1");
        switch (index)
        {
            case 0: value.text = player.ExtProp.propDef[0].ToString(); break;
            case 1: value.text = player.ExtProp.propDef[1].ToString(); break;
            case 2: value.text = player.ExtProp.propDef[2].ToString(); break;
            case 3: value.text = player.ExtProp.propDef[3].ToString(); break;
            case 4: value.text = player.ExtProp.propDef[4].ToString(); break;
        }
    }

    /// <summary>
    /// Toggles the label pair in every cell of the main grid, then the attack grid, then the
    /// defence grid. A null cell list stops the method there, so the grids after it are not
    /// updated.
    /// </summary>
    private void ShowDes()
    {
        // All three grids must be assigned, or nothing is toggled.
        if (_gridView == null || _gridView_AttrAttck == null || _gridView_AttrDefence == null)
            return;

        List<DlgGridCell> cellList1 = _gridView.GetCellList();
        if (cellList1 == null) return;


        UILabel val1=null ;
        UILabel val2=null;
        for (int i=0; i<cellList1.Count; i++)
        {
             val1 = UEMonoTools.GetComponentInChildrenByName<UILabel>(cellList1[i].gameObject, "Value");
             val2 = UEMonoTools.GetComponentInChildrenByName<UILabel>(cellList1[i].gameObject, "Value1");
             // Exactly one of the two labels in a cell is enabled at a time.
             if (mIsShowdes)
             {
                 val2.enabled = true;
                 val1.enabled = false;
             }
             else
             {
                 val2.enabled = false;
                 val1.enabled = true;
             }
        }

        List<DlgGridCell> cellList2 = _gridView_AttrAttck.GetCellList();
        if (cellList2 == null) return;

        

        for (int i = 0; i < cellList2.Count; i++)
        {
             val1 = UEMonoTools.GetComponentInChildrenByName<UILabel>(cellList2[i].gameObject, "Value");
             val2 = UEMonoTools.GetComponentInChildrenByName<UILabel>(cellList2[i].gameObject, "Value1");
             if (mIsShowdes)
             {
                 val2.enabled = true;
                 val1.enabled = false;
             }
             else
             {
                 val2.enabled = false;
                 val1.enabled = true;
             }
        }

        List<DlgGridCell> cellList3 = _gridView_AttrDefence.GetCellList();
        if (cellList3 == null) return;

        for (int i = 0; i < cellList3.Count; i++)
        {
            val1 = UEMonoTools.GetComponentInChildrenByName<UILabel>(cellList3[i].gameObject, "Value");
            val2 = UEMonoTools.GetComponentInChildrenByName<UILabel>(cellList3[i].gameObject, "Value1");
            if (mIsShowdes)
            {
                val2.enabled = true;
                val1.enabled = false;
            }
            else
            {
                val2.enabled = false;
                val1.enabled = true;
            }
        }

    }
    #endregion

}
