/*
 * One difficulty cell inside DlgBattleModeSelect. InitCell links it to its parent and index and
 * routes checkbox clicks to the parent's OnCellClick. InitCellUI fills the icon, cost, coefficient
 * and unlock level, and SetSelectEffect changes the checked state. Since isClickSetCheck is turned
 * off, a click alone doesn't check the box; the check comes from SetSelectEffect, which the battle
 * panel calls only for usable batches.
 */
using UnityEngine;


public class DlgBattleModeCell : DlgGridCell
{
    public GameObject battle_ticket_icon;
    public GameObject battle_vital_icon;
    public UILabel consume_label;
    public UILabel reward_coef_label;
    public UILabel unlock_level_label;
    public DlgCheckBox checkbox;

    public DlgBattleModeSelect modeselect_parent;

    /// <summary>
    /// Index into the parent's cells array, passed back with every click.
    /// </summary>
    private int cellindex;

    public void InitCell(
        DlgBattleModeSelect parentselect,
        int index
        )
    {
        modeselect_parent = parentselect;
        cellindex = index;

        if(checkbox != null)
        {
            checkbox.isClickSetCheck = false;

            checkbox.SetOnClickCallback(
                CellOnClickCallBack
                );
        }
    }

    /// <summary>
    /// Shows either the ticket icon or the vital icon, never both, with the matching cost text;
    /// coef 1.5 displays as "1.5".
    /// </summary>
    public void InitCellUI(
        bool isticket,
        int num,
        float coef,
        int level
        )
    {
        if(isticket)
        {
            if(battle_ticket_icon != null)
            {
                battle_ticket_icon.SetActive(true);
            }
            if(battle_vital_icon != null)
            {
                battle_vital_icon.SetActive(false);
            }

            if(consume_label != null)
            {
                consume_label.text = string.Format(UEGlobal.GetString("BATTLE_COST_ITEM2"), num);
            }
        }
        else
        {
            if(battle_ticket_icon != null)
            {
                battle_ticket_icon.SetActive(false);
            }

            if(battle_vital_icon != null)
            {
                battle_vital_icon.SetActive(true);
            }

            if(consume_label != null)
            {
                consume_label.text = string.Format(UEGlobal.GetString("BATTLE_COST_VITAL2"), num);
            }
        }

        if(reward_coef_label != null)
        {
            reward_coef_label.text = string.Format(UEGlobal.GetString("BATTLE_COEF"), coef.ToString("0.0"));
        }

        if(unlock_level_label != null)
        {
            unlock_level_label.text = string.Format(UEGlobal.GetString("BATTLE_LEVEL"), level);
        }
    }


    private void CellOnClickCallBack()
    {
        if(modeselect_parent != null)
        {
            modeselect_parent.OnCellClick(this, cellindex);
        }
    }

    /// <summary>
    /// Called by DlgBattleModeSelect.SelectModeCell so that a preselection runs through the same
    /// select callback as a real click.
    /// </summary>
    public void SimulateCellClick()
    {
        //只有确定无法点击的的不能点击
        CellOnClickCallBack();
    }

    public void SetSelectEffect(bool isselect)
    {
        if(checkbox != null)
        {
            checkbox.SetChecked(isselect, true);
        }
    }

}
