/*
 * Fills the result panel from the grade command: stars, time, experience and first-time money. It
 * then redraws the prize grid for the instance ID it keeps. The countdown text is pushed in from
 * outside through SetCounterInfo. Leaving sends the leave command and closes this dialog, and
 * because the method is static it works without an instance.
 */
using UnityEngine;

/// <summary>
/// An instance's result: its grade (stars), time, experience and money awards, the countdown
/// before the host is sent out, and a button to leave at once.
/// </summary>
public class DlgInstanceResult : DlgPanel
{
    public UISprite[] _stars;
    public UILabel _timeLabel;
    public UILabel _expLabel;
    public UILabel _moneyLabel;
    public UILabel _counterLabel;
    public DlgButton _leaveBtn;
    public DlgSimpleGridView _prizeView;

    private uint mInstId;

    public override void OnInit()
    {
        base.OnInit();
        if (_leaveBtn != null)
            _leaveBtn.SetOnClickCallback(LeaveBtnOnClick);
        if (_prizeView != null)
            _prizeView.Init(OnCreatePrizeCell);
    }

    public void SetInfo(UEGSS2CInstanceGrade cmd)
    {
        if (cmd == null)
        {
            return;
        }
        // Stored before the prize grid is redrawn, since the prize cells filter the table by it.
        mInstId = cmd.inst_id;
        for (int i = 0; _stars != null && i < _stars.Length; i++)
        {
            if (_stars[i] != null)
                _stars[i].gameObject.SetActive(i < cmd.grade);
        }
        if (_timeLabel != null)
            _timeLabel.text = UIUtility.FormatCounterTime(cmd.used_time);
        if (_expLabel != null)
            _expLabel.text = cmd.exp.ToString();
        if (_moneyLabel != null)
            _moneyLabel.text = cmd.first_money.ToString();
        if (_prizeView != null)
            _prizeView.UpdateView(-1);
    }

    // The instance's shown awards (dungeon prize table)
    private void OnCreatePrizeCell(DlgGridCell cell, int index)
    {
        System.Collections.Generic.List<UIDataDungeonPrize> rows = UIDataUtil.GetLstDungeonPrize();
        int n = 0;
        // Cell n shows the n-th table row for this instance. With matching rows at table positions
        // 4 and 9, cell 0 gets row 4 and cell 1 gets row 9, and every later cell is hidden.
        for (int i = 0; rows != null && i < rows.Count; i++)
        {
            if (rows[i].dungeonId != (int)mInstId)
            {
                continue;
            }
            if (n == index)
            {
                DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
                if (item != null)
                    item.SetItem(UEDataUtil.GetIvrtInfo(rows[i].itemId), rows[i].count);
                cell.Show();
                return;
            }
            n++;
        }
        cell.Hide();
    }

    // The time left before the host is sent out
    public void SetCounterInfo(string str)
    {
        if (_counterLabel != null)
            _counterLabel.text = str;
    }

    public static void LeaveBtnOnClick()
    {
        UEC2SCmd.CmdLeaveInstance();
        UEGlobal.GetUIMan().CloseDialog<DlgInstanceResult>();
    }
}
