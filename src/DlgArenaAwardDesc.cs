/// <summary>
/// Help page: The offline arena rewards by rank. The text is the string ARENA_AWARD_DESC.
/// </summary>
public class DlgArenaAwardDesc : DlgPanel
{
    public UILabel ContentLabel;

    public override void OnShow()
    {
        base.OnShow();
        if (ContentLabel != null)
        {
            ContentLabel.text = UEGlobal.GetString("ARENA_AWARD_DESC");
        }
    }
}
