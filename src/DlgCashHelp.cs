/// <summary>
/// Help page: What exchange tokens are and how to get them. The text is the string CASH_HELP.
/// </summary>
public class DlgCashHelp : DlgPanel
{
    public UILabel ContentLabel;

    public override void OnShow()
    {
        base.OnShow();
        if (ContentLabel != null)
        {
            ContentLabel.text = UEGlobal.GetString("CASH_HELP");
        }
    }
}
