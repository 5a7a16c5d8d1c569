/// <summary>
/// Help page: How charging and VIP levels work. The text is the string CHARGE_HELP.
/// </summary>
public class DlgChargeHelp : DlgPanel
{
    public UILabel ContentLabel;

    public override void OnShow()
    {
        base.OnShow();
        if (ContentLabel != null)
        {
            ContentLabel.text = UEGlobal.GetString("CHARGE_HELP");
        }
    }
}
