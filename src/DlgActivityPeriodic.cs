/// <summary>
/// The periodic (everyday) activities list: the activity list of the NORMAL activities.
/// </summary>
public class DlgActivityPeriodic : DlgActivityBase
{
    public override void OnInit()
    {
        mParentType = ACTIVITY_PARENT_TYPE.NORMAL;
        base.OnInit();
    }
}
