/// <summary>
/// Help page: How adventure levels and achievements work. The text is the string ADVENTURE_HELP.
/// </summary>
public class DlgAdventureHelp : DlgPanel
{
    public UILabel ContentLabel;

    public override void OnShow()
    {
        base.OnShow();
        if (ContentLabel != null)
        {
            ContentLabel.text = UEGlobal.GetString("ADVENTURE_HELP");
        }
    }
}
