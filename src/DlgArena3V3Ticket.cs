using UnityEngine;

/// <summary>
/// Buying the 3v3 arena's extra tries: with money or with diamonds, at the arena table's ticket
/// prices; buying opens the quick buy of the ticket item.
/// </summary>
public class DlgArena3V3Ticket : DlgPanel
{
    public UILabel MoneyPriceLabel;
    public UILabel CashPriceLabel;
    public DlgButton MoneyBtn;
    public DlgButton CashBtn;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (MoneyBtn != null)
        {
            MoneyBtn.SetOnClickCallback(OnMoneyClick);
        }
        if (CashBtn != null)
        {
            CashBtn.SetOnClickCallback(OnCashClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        ARENA_CONFIG config = UEDataUtil.GetArenaConfig();
        if (config == null)
        {
            return;
        }
        if (MoneyPriceLabel != null)
        {
            MoneyPriceLabel.text = config.money_ticket_price.ToString();
        }
        if (CashPriceLabel != null)
        {
            CashPriceLabel.text = config.cash_ticket_price.ToString();
        }
    }

    // Opens the quick buy of the ticket item.
    void Buy(int ticketTid)
    {
        DlgGeneralItemBuy dlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);
        if (dlg != null)
        {
            dlg.InitData((uint)ticketTid);
        }
        Close();
    }

    void OnMoneyClick()
    {
        ARENA_CONFIG config = UEDataUtil.GetArenaConfig();
        if (config != null)
        {
            Buy(config.money_ticket_tid);
        }
    }

    void OnCashClick()
    {
        ARENA_CONFIG config = UEDataUtil.GetArenaConfig();
        if (config != null)
        {
            Buy(config.cash_ticket_tid);
        }
    }
}
