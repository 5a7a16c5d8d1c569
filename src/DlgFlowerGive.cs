/*
 * Shows the target's name, the count of flower items in the normal bag and one button per offered
 * amount. Each button's callback captures its amount. On click it checks the bag again and opens
 * the buy dialog for the flower item if too few are held; otherwise it sends the gift to the
 * target and closes. SetTarget must be called before a send does anything, since a zero target ID
 * is ignored.
 */
using UnityEngine;

/// <summary>
/// Giving flowers to a player: the amounts offered (the special table's send_flowers), the
/// flowers held, and sending (UEGSC2SSendFlowers); missing flowers can be bought first.
/// </summary>
public class DlgFlowerGive : DlgPanel
{
    public UILabel TargetLabel;
    public UILabel HaveLabel;
    public DlgButton[] SendBtns = new DlgButton[4];
    public UILabel[] SendLabels = new UILabel[4];

    private long mTargetID = 0;

    public void SetTarget(long targetID)
    {
        mTargetID = targetID;
        if (TargetLabel != null)
        {
            TargetLabel.text = UEGlobal.GetPlayerName(targetID, false);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        SPECIAL_ID_CONFIG config = UEDataUtil.GetSpecialIDConfig();
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        if (HaveLabel != null && config != null && pack != null)
        {
            HaveLabel.text = pack.GetItemTotalNum((uint)config.flower_item_id).ToString();
        }
        // Buttons beyond the configured amounts keep whatever callback they had: with amounts [1,
        // 9, 99] and four buttons, only the first three are set.
        for (int i = 0; config != null && SendBtns != null && i < SendBtns.Length && i < config.send_flowers.Length; i++)
        {
            if (SendLabels != null && i < SendLabels.Length && SendLabels[i] != null)
            {
                SendLabels[i].text = config.send_flowers[i].ToString();
            }
            if (SendBtns[i] != null)
            {
                SendBtns[i].SetOnClickCallback(OnSend(config.send_flowers[i]));
            }
        }
    }

    /// <summary>
    /// Builds a per-amount callback that rereads the config and the bag at click time rather than
    /// trusting the counts shown at OnShow.
    /// </summary>
    DlgButton.ButtonDelegate OnSend(int num)
    {
        return delegate
        {
            SPECIAL_ID_CONFIG config = UEDataUtil.GetSpecialIDConfig();
            UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
            if (mTargetID == 0 || config == null || pack == null)
            {
                return;
            }
            // Holding fewer than asked, for example 5 flowers for a send of 9, opens the buy
            // dialog instead and leaves this panel open.
            if (pack.GetItemTotalNum((uint)config.flower_item_id) < num)
            {
                DlgGeneralItemBuy dlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);
                if (dlg != null)
                {
                    dlg.InitData((uint)config.flower_item_id);
                }
                return;
            }
            UEGSC2SSendFlowers cmd = new UEGSC2SSendFlowers();
            cmd.target = mTargetID;
            cmd.num = num;
            UESession session = UEGlobal.GetSession();
            if (session != null)
            {
                session.SendGameData(cmd);
            }
            Close();
        };
    }
}
