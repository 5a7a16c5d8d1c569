/// <summary>
/// Help page: How engagement, marriage and weddings work. The text is the string MARRIAGE_HELP.
/// </summary>
public class DlgMarriageInfoHelp : DlgPanel
{
    public UILabel ContentLabel;

    public override void OnShow()
    {
        base.OnShow();
        if (ContentLabel != null)
        {
            ContentLabel.text = UEGlobal.GetString("MARRIAGE_HELP");
        }
    }
}
