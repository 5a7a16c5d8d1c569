using UnityEngine;

/// <summary>
/// A flag-driven point for the random shop, placed on the main and exchange buttons and the
/// exchange dialog's random tab. Its type is overridden to Red, so it does not use the base's New
/// style.
/// </summary>
public class UERedPointNewRandomShop : UERedPointNewBase
{
    public UERedPointNewRandomShop()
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
            AddBtn(exchange.GetCell(DlgExchangeMain.ExchangeTab.EXCHANGE_RANDOM));
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        // This replaces the New type returned by UERedPointNewBase.
        return DlgButton.RedPointType.Red;
    }
}
