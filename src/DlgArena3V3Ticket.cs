using UnityEngine;

/// <summary>
/// Buying the 3v3 arena's tickets: with money or with diamonds, at the arena table's ticket
/// prices (UEGSC2SPayArenaTicket).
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

    // Pays for a ticket: 0 with money, 1 with cash; the arena info that answers closes the dialog.
    void Buy(sbyte type)
    {
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            UEGSC2SPayArenaTicket cmd = new UEGSC2SPayArenaTicket();
            cmd.type = type;
            session.SendGameData(cmd);
        }
    }

    void OnMoneyClick()
    {
        Buy(0);
    }

    void OnCashClick()
    {
        Buy(1);
    }
}
