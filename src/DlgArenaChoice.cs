/// <summary>
/// The competitive (PvP) activities of the PvP window: the activity list of the PVP tab.
/// </summary>
public class DlgArenaChoice : DlgActivityBase
{
    public override void OnInit()
    {
        mParentType = ACTIVITY_PARENT_TYPE.PVP;
        base.OnInit();
    }
}
