/// <summary>
/// Help page: How skins and fashions are unlocked. The text is the string SKIN_HELP.
/// </summary>
public class DlgSkinHelp : DlgPanel
{
    public UILabel ContentLabel;

    public override void OnShow()
    {
        base.OnShow();
        if (ContentLabel != null)
        {
            ContentLabel.text = UEGlobal.GetString("SKIN_HELP");
        }
    }
}
