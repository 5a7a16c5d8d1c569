/*
 * Lets the player feed the current servant one of three experience stones in a chosen count. The
 * stone ids come from the servant common config by slot 0 to 2, and held counts come from the
 * host's packs. SetServant must be called after opening: it stores the servant and selects stone
 * 0. The add and reduce buttons keep the count between 0 and the number held. Feeding sends the
 * servant id, stone id and count, then closes.
 */
using UnityEngine;

/// <summary>
/// Feeding a servant experience stones: the three stones of SERVANT_COMMNON_CONFIG with the
/// counts held; a stone and a count to feed.
/// </summary>
public class DlgServantExpStone : DlgPanel
{
    public DlgInventoryItem[] _stoneItems;
    public DlgButton[] _stoneBtns;
    public UILabel _numLabel;
    public DlgButton _addBtn;
    public DlgButton _reduceBtn;
    public DlgButton _feedBtn;

    private UEHostServant.ServantItem mItem;
    private int mStone = 0;
    private int mNum = 1;

    public override void OnInit()
    {
        base.OnInit();
        for (int i = 0; _stoneBtns != null && i < _stoneBtns.Length; i++)
        {
            // A copy per iteration, so each button's delegate selects its own slot.
            int index = i;
            if (_stoneBtns[i] != null)
                _stoneBtns[i].SetOnClickCallback(delegate() { SelectStone(index); });
        }
        // These buttons are required in the prefab; they are used without null checks.
        _addBtn.SetOnClickCallback(OnAddClick);
        _reduceBtn.SetOnClickCallback(OnReduceClick);
        _feedBtn.SetOnClickCallback(OnFeedClick);
    }

    public void SetServant(UEHostServant.ServantItem item)
    {
        mItem = item;
        SelectStone(0);
    }

    /// <summary>
    /// Slots other than 0 to 2, or a missing config, give id 0, which later counts as no stone
    /// held.
    /// </summary>
    private static uint GetStoneTid(int index)
    {
        SERVANT_COMMNON_CONFIG conf = UEDataUtil.GetServantCommonConfig();
        if (conf == null)
            return 0;
        switch (index)
        {
            case 0: return conf.servant_exp_stone_id1;
            case 1: return conf.servant_exp_stone_id2;
            case 2: return conf.servant_exp_stone_id3;
        }
        return 0;
    }

    private static int GetHave(int index)
    {
        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        uint tid = GetStoneTid(index);
        return packSet != null && tid != 0 ? packSet.GetItemNum(tid) : 0;
    }

    private void SelectStone(int index)
    {
        mStone = index;
        // The count starts at one stone, or at zero when none of the chosen stone is held.
        mNum = Mathf.Min(1, GetHave(index));
        Refresh();
    }

    private void Refresh()
    {
        for (int i = 0; _stoneItems != null && i < _stoneItems.Length; i++)
        {
            if (_stoneItems[i] != null)
                _stoneItems[i].SetItem(UEDataUtil.GetIvrtInfo(GetStoneTid(i)), GetHave(i));
        }
        _numLabel.text = mNum.ToString();
        // Feeding needs an active servant and at least one stone chosen.
        _feedBtn.SetEnable(mItem != null && mItem.IsActive && mNum > 0, true);
    }

    private void OnAddClick()
    {
        // The count is capped at the number held; for example, holding 5 at a count of 5, add
        // leaves it at 5.
        mNum = Mathf.Min(mNum + 1, GetHave(mStone));
        Refresh();
    }

    private void OnReduceClick()
    {
        // Never goes below zero.
        mNum = Mathf.Max(mNum - 1, 0);
        Refresh();
    }

    private void OnFeedClick()
    {
        UESession session = UEGlobal.GetSession();
        if (mItem == null || session == null || mNum <= 0)
        {
            return;
        }
        UEGSC2SPlayerFeedServant cmd = new UEGSC2SPlayerFeedServant();
        cmd.tid = mItem.GetID();
        cmd.stoneTid = GetStoneTid(mStone);
        // The count is sent as a short.
        cmd.num = (short)mNum;
        session.SendGameData(cmd);
        Close();
    }
}
