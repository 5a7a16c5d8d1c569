/// <summary>
/// Runs the base initialization, then the overridable OnInit hook for subclasses.
/// </summary>
public class DlgWidget : DlgBase
{
    public override void Init()
    {
        base.Init();
        OnInit();
    }
    public virtual void OnInit()
    {

    }
}
