/// <summary>
/// Base for flag-driven points. CanShow returns whatever ShowRedPoint last set, false until the
/// first call, and the type is New unless a subclass overrides it.
/// </summary>
public abstract class UERedPointNewBase : UERedPointBase
{
    private bool mIsShow;

    protected UERedPointNewBase()
    {
    }

    public void ShowRedPoint(bool isShow)
    {
        mIsShow = isShow;
    }

    public override bool CanShow()
    {
        return mIsShow;
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.New;
    }
}
