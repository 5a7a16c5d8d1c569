/*
 * Composes a player mail with a receiver, content, an optional single item attachment and a send
 * cost. The attach buttons are wired only when the district config supports add-ons and money;
 * otherwise they are hidden. AddIvtrItemInfo checks an item and records its pack type and slot,
 * then either opens a count dialog for stacks or calls SetItemCount directly. SendBtnOnClick
 * passes the recorded pack type, slot and count to the mail manager. Tick enables sending once a
 * receiver name is entered and greys the button when the player can't afford the cost.
 */
using UnityEngine;
using UEITEM = UEIvtrItem;

public class DlgMailEdit : DlgPanel
{
    private const int MAX_ATTACH_NUM = 1;

    public UIInput ReciverNameInput;
    public UIInput MailContentInput;
    public DlgButton SendBtn;
    public DlgButton AddAttachBtn;
    public DlgButton ItemBtn;
    public UILabel MoneyLabel;
    private DlgInventoryItem mDlgItem;
    private UEITEM    mItem;
    private IVTR_TYPE mPackType;
    private int       mSlot;
    private int       mCount;
    /// <summary>
    /// -1 until SetReceiver runs; sent as the receiver id and used for the friend lookup.
    /// </summary>
    private long mPlayerID = -1;

    public override void OnInit()
    {
        base.OnInit();
        if(SendBtn != null)
        {
            SendBtn.SetOnClickCallback(SendBtnOnClick);
        }
        if (UEDistrictConf.IsMailSupportAddonAndMoney())
        {
            if (AddAttachBtn != null)
            {
                AddAttachBtn.SetOnClickCallback(AddAttachBtnOnClick);
            }
            if (ItemBtn != null)
            {
                ItemBtn.SetOnClickCallback(ItemBtnOnClick);
                // mDlgItem stays null when attachments are unsupported, so SetItemCount then skips
                // the icon.
                mDlgItem = ItemBtn.GetComponent<DlgInventoryItem>();
                ItemBtn.Show(false);
            }
        }
        else
        {
            if (AddAttachBtn != null)
            {
                AddAttachBtn.gameObject.SetActive(false);
            }
            if (ItemBtn != null)
            {
                ItemBtn.gameObject.SetActive(false);
            }
            mDlgItem = null;
        }
        if (MoneyLabel != null)
        {
            // The config is fetched here only as a presence check; the label text comes from
            // GetSendMailCostMoney.
            SPECIAL_ID_CONFIG UEConfig = UEDataUtil.GetSpecialIDConfig();
            if (UEConfig != null)
            {
                MoneyLabel.text = this.GetSendMailCostMoney().ToString();
            }
        }
    }

    /// <summary>
    /// Cost from the special-ID config, or -1 when that config is missing.
    /// </summary>
    int GetSendMailCostMoney()
    {
        var idConfigs = UEDataUtil.GetSpecialIDConfig();
        if (idConfigs != null)
        {
            return (int)idConfigs.send_mail_cost_money;
        }
        return -1;
    }

    protected override void Tick()
    {
        base.Tick();

        //发送按钮
        if (SendBtn != null && ReciverNameInput != null)
        {
            // Enabled exactly when the receiver box is non-empty; affordability is shown
            // separately by greying and by the label colour.
            SendBtn.SetEnable(!string.IsNullOrEmpty(ReciverNameInput.value));
        }
        //发送费用够不够
        if (UEGlobal.GetHostTreasure() != null)
        {
            bool enough = UEGlobal.GetHostTreasure().CheckMoney(GetSendMailCostMoney());

            if (SendBtn != null)
            {
                SendBtn.SetGray(!enough);
            }
            if (MoneyLabel != null)
            {
                MoneyLabel.color = enough ? Color.white : Color.red;
            }
        }
    }

    void SendBtnOnClick()
    {
        if (ReciverNameInput != null && MailContentInput != null && UEGlobal.GetMailMan() != null && UEGlobal.GetHostTreasure() != null && UEGlobal.GetHostTreasure().CheckMoney(GetSendMailCostMoney(), true))
        {
            string str = UEGlobal.FilterBadWords(MailContentInput.value);
            UEClientSpecialConf UEConfig = UEGlobal.GetClientSpecialConf();
            // Length is checked after bad-word filtering. With MaxMailContent 200, 201 characters
            // are rejected, and empty content is never rejected.
            if(UEConfig!=null && !string.IsNullOrEmpty(str) && str.Length > UEConfig.MaxMailContent)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("MAIL_CONTEXT_TOO_LONG"), DlgTipMan.MessageType.ERROR, false);
                return;
            }
            // Receivers who aren't two-way friends also face NoneFriendMaxMailContent, but only
            // when that limit is above zero.
            var friend = UEGlobal.GetFriendMan() != null ? UEGlobal.GetFriendMan().GetFriendByID(mPlayerID) : null;
            if(friend==null || !friend.isTwoWay)
            {
                if(!string.IsNullOrEmpty(str) && UEConfig != null && UEConfig.NoneFriendMaxMailContent > 0 && str.Length > UEConfig.NoneFriendMaxMailContent)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("MAIL_CONTEXT_TOO_LONG"), DlgTipMan.MessageType.ERROR, false);
                    return;
                }
            }
            // With nothing attached, pack type, slot and count are still their default values.
            UEGlobal.GetMailMan().PlayerSendMail(mPlayerID, ReciverNameInput.value, str, mPackType, mSlot, mCount);
        }
    }

    void AddAttachBtnOnClick()
    {
        if (UEDistrictConf.IsMailSupportAddonAndMoney() == false)
        {
            return;
        }
        // The inventory is opened in SendMail selection mode to pick the attachment.
        DlgInventory dlg = UEGlobal.GetUIMan().OpenDialog<DlgInventory>(false);
        if (dlg != null)
        {
            dlg.SelectFrom = DlgInventory.SelectItemFrom.SendMail;
        }
    }

    void ItemBtnOnClick()
    {
        if (mItem != null)
        {
            UIUtility.ShowIvtrItemHover(mItem, DlgEquipHover.From.Other);
        }
    }

    public void SetReceiver(long playerID, string playerName)
    {
        mPlayerID = playerID;
        if (ReciverNameInput != null)
        {
            ReciverNameInput.value = playerName;
        }
    }

    /// <summary>
    /// Returns false if attachments are unsupported or the item is null, and false with an error
    /// notice if it is bound or not mailable. On success the item, pack type and slot are stored. A
    /// stack of more than one opens the count dialog, and mCount keeps its old value until
    /// SetItemCount is called.
    /// </summary>
    public bool AddIvtrItemInfo(UEITEM item, int slot,IVTR_TYPE ivrtType)
    {
        if (UEDistrictConf.IsMailSupportAddonAndMoney() == false)
        {
            return false;
        }
        if(item == null)
        {
            return false;
        }

        if (item.IsBind())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MAIL_ITEM_BIND"), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        if (!item.CanBeMailed())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MAIL_ITEM_NOTALLOW"), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        //物品可以发送邮件
        mItem = item;
        mPackType = ivrtType;
        mSlot = slot;

        //显示物品名字，图标，和选中数量
        //显示数量
        if (item.Count > 1)
        {
            DlgItemCountSet countDlg = UEGlobal.GetUIMan().OpenDialog<DlgItemCountSet>(false);
            if (countDlg != null)
            {
                countDlg.InitData(item, item.Count);
            }
        }
        else
        {
            //直接添加附件
            SetItemCount(item.Count);
        }

        return true;
    }
    /// <summary>
    /// Shows the attachment button, sets its icon to the item and count, and records the count sent
    /// with the mail.
    /// </summary>
    public void SetItemCount(int count)
    {
        if (ItemBtn != null)
        {
            ItemBtn.Show(true);
        }
        if (mDlgItem != null)
        {
            mDlgItem.SetItem(mItem, count);
        }
        mCount = count;
    }
}
