using UnityEngine;

/// <summary>
/// Opening more slots of a bag: how many (up to the slots left to open) and what it costs in
/// pack expanding items, one a slot.
/// </summary>
public class DlgInventoryUnlock : DlgItemCountSetBase
{
    public UILabel _costLabel;

    public IVTR_TYPE CurPackType { get; set; }

    // maxCount: slots left to open
    public void InitData(int maxCount)
    {
        SPECIAL_ID_CONFIG sc = UEDataUtil.GetSpecialIDConfig();
        InitData(sc != null ? (uint)sc.expand_pack_cost_item : 0, maxCount);
    }

    public void setBuyCount(int count)
    {
        SetItemCount(count);
    }

    protected override void UpdateUI()
    {
        base.UpdateUI();
        if (_costLabel != null)
        {
            UEHostPackSet packSet = UEGlobal.GetHostPackSet();
            int have = packSet != null && mItemTid != 0 ? packSet.GetItemNum(mItemTid) : 0;
            _costLabel.text = have + "/" + ItemCount;
            _costLabel.color = have >= ItemCount ? Color.white : Color.red;
        }
    }

    protected override void ClickSureBtn()
    {
        base.ClickSureBtn();
        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        UESession session = UEGlobal.GetSession();
        if (packSet == null || session == null || ItemCount <= 0)
        {
            return;
        }
        if (packSet.GetItemNum(mItemTid) < ItemCount)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("PACK_EXTEND_LACK_ITEM"), DlgTipMan.MessageType.ERROR, false);
            return;
        }
        UEGSC2SExpandPack cmd = new UEGSC2SExpandPack();
        cmd.where = (byte)CurPackType;
        cmd.count = (short)ItemCount;
        session.SendGameData(cmd);
        Close();
    }
}
