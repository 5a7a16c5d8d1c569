using UnityEngine;

/// <summary>
/// A flag-driven point, switched on and off through ShowRedPoint, that shows as Yellow instead of
/// New. It is placed on the main and exchange buttons, the exchange dialog's normal tab and the
/// exchange dialog's full-EXP shop entry.
/// </summary>
public class UERedPointNewFullExp : UERedPointNewBase
{
    public UERedPointNewFullExp()
    {
    }

    protected override void SetRedPointBtns()
    {
        DlgMain dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (dlgMain != null)
        {
            AddBtn(dlgMain._openMainButtons);
        }

        DlgMainMenu dlg = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if (dlg != null)
        {
            AddBtn(dlg.ButtonExchange);
        }

        DlgExchangeMain exchange = UEGlobal.GetUIMan().GetDialog<DlgExchangeMain>();
        if (exchange != null)
        {
            AddBtn(exchange.GetCell(DlgExchangeMain.ExchangeTab.EXCHANGE_NORMAL));
        }

        DlgExchange dlgExchange = UEGlobal.GetUIMan().GetDialog<DlgExchange>();
        if (dlgExchange != null)
        {
            // The shop entry is looked up using the dialog's own FullExpExChangeId, so the point
            // follows whichever entry that ID selects.
            AddBtn(dlgExchange.GetShop(dlgExchange.FullExpExChangeId));
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Yellow;
    }
}
