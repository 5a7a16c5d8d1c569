/// <summary>
/// Help page: The rules of the 3v3 arena. The text is the string ARENA_3V3_HELP.
/// </summary>
public class DlgArena3V3Help : DlgPanel
{
    public UILabel ContentLabel;

    public override void OnShow()
    {
        base.OnShow();
        if (ContentLabel != null)
        {
            ContentLabel.text = UEGlobal.GetString("ARENA_3V3_HELP");
        }
    }
}
