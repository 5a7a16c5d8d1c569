using UnityEngine;

/// <summary>
/// The host's money and diamonds (bound and not) in a corner of a window, kept current.
/// </summary>
public class DlgHostTreasure : DlgChild
{
    public UILabel MoneyLabel;
    public UILabel CashLabel;
    public UILabel BindCashLabel;

    public override void OnShow()
    {
        base.OnShow();
        Refresh();
    }

    public void Refresh()
    {
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (treasure == null)
        {
            return;
        }
        if (MoneyLabel != null)
        {
            MoneyLabel.text = treasure.GetMoneyStr();
        }
        if (CashLabel != null)
        {
            CashLabel.text = treasure.GetCashStr();
        }
        if (BindCashLabel != null)
        {
            BindCashLabel.text = treasure.GetBindCashStr();
        }
    }

    protected override void Tick()
    {
        base.Tick();
        Refresh();
    }
}
