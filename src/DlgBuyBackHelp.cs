/// <summary>
/// Help page: How missed activity rewards are bought back. The text is the string BUY_BACK_HELP.
/// </summary>
public class DlgBuyBackHelp : DlgPanel
{
    public UILabel ContentLabel;

    public override void OnShow()
    {
        base.OnShow();
        if (ContentLabel != null)
        {
            ContentLabel.text = UEGlobal.GetString("BUY_BACK_HELP");
        }
    }
}
