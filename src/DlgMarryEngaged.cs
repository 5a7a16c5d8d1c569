/*
 * Shows the partner's name and the item cost of an engagement or a marriage, then sends the
 * matching request on confirm. SetInfo must be called after opening: it stores the mode and the
 * partner id that OnSureClick reads later. OnSureClick checks the normal pack against the same
 * config item and count that SetInfo displayed. It then sends UEGSC2SEngaged or UEGSC2SGetMarried
 * and closes.
 */
using UnityEngine;

/// <summary>
/// Proposing an engagement (or a marriage) to a player: the partner's name and what it costs
/// (the marriage table's engagement or marriage item); confirming asks the server.
/// </summary>
public class DlgMarryEngaged : DlgPanel
{
    public UILabel TargetNameLabel;
    public UILabel CostLabel;
    public DlgButton SureBtn;

    /// <summary>
    /// Defaults to engagement mode with partner id 0 until SetInfo is called.
    /// </summary>
    private bool mIsEngage = true;
    private long mTargetID = 0;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (SureBtn != null)
        {
            SureBtn.SetOnClickCallback(OnSureClick);
        }
    }

    // isEngage: an engagement, else the marriage; targetID: the partner.
    public void SetInfo(bool isEngage, long targetID)
    {
        mIsEngage = isEngage;
        mTargetID = targetID;
        if (TargetNameLabel != null)
        {
            TargetNameLabel.text = UEGlobal.GetPlayerName(targetID, false);
        }
        MARRIED_CONFIG config = UEDataUtil.GetMarryConfig();
        if (CostLabel != null && config != null)
        {
            // Engagement and marriage each have their own item and count in the marriage table.
            int itemID = isEngage ? config.engage_item_id : config.marry_item_id;
            int itemNum = isEngage ? config.engage_item_num : config.marry_item_num;
            CostLabel.text = UEDataUtil.GetItemName((uint)itemID) + " x" + itemNum;
        }
    }

    void OnSureClick()
    {
        MARRIED_CONFIG config = UEDataUtil.GetMarryConfig();
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        // When the config or the pack is missing, the item check is skipped and the request goes
        // on to be sent.
        if (config != null && pack != null)
        {
            int itemID = mIsEngage ? config.engage_item_id : config.marry_item_id;
            int itemNum = mIsEngage ? config.engage_item_num : config.marry_item_num;
            // For example, needing 2 rings while holding 1 shows an error and keeps the dialog
            // open.
            if (pack.GetItemTotalNum((uint)itemID) < itemNum)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_ITEM_NOT_ENOUGH"), DlgTipMan.MessageType.ERROR);
                return;
            }
        }
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            if (mIsEngage)
            {
                UEGSC2SEngaged cmd = new UEGSC2SEngaged();
                cmd.TargetId = mTargetID;
                session.SendGameData(cmd);
            }
            else
            {
                UEGSC2SGetMarried cmd = new UEGSC2SGetMarried();
                cmd.spouseId = mTargetID;
                session.SendGameData(cmd);
            }
        }
        // Closes after sending, or after nothing is sent when there is no session.
        Close();
    }
}
