/// <summary>
/// Activity dialog that sets its parent type to NORMAL before running the shared base
/// initialisation.
/// </summary>
public class DlgActivity : DlgActivityBase
{
	public override void OnInit()
	{
		mParentType = ACTIVITY_PARENT_TYPE.NORMAL;
		base.OnInit();
	}
}
