/// <summary>
/// Help page: How inviting friends (the spread code) is rewarded. The text is the string GENERALIZE_HELP.
/// </summary>
public class DlgGeneralizeHelp : DlgPanel
{
    public UILabel ContentLabel;

    public override void OnShow()
    {
        base.OnShow();
        if (ContentLabel != null)
        {
            ContentLabel.text = UEGlobal.GetString("GENERALIZE_HELP");
        }
    }
}
