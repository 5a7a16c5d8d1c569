/*
 * Base for all red points. CanShow decides visibility, and subclasses supply buttons by calling
 * AddBtn from SetRedPointBtns. GetRedPointBtns clears the list and rebuilds it on every call.
 */
using System.Collections.Generic;

public abstract class UERedPointBase
{
    List<DlgButton> mRelatedBtns;
    public abstract bool CanShow();
    protected abstract void SetRedPointBtns();

    public UERedPointBase()
    {
        mRelatedBtns = new List<DlgButton>();
    }

    public List<DlgButton> GetRedPointBtns()
    {
        // Clearing first stops buttons from earlier calls piling up; the same list object is
        // returned each time, so a held reference changes on the next call.
        mRelatedBtns.Clear();
        SetRedPointBtns();
        return mRelatedBtns;
    }

    protected void AddBtn(DlgButton btn)
    {
        // Null buttons and buttons not shown in the hierarchy are never added.
        if (mRelatedBtns != null && btn != null && btn.IsShowInHierarchy())
        {
            mRelatedBtns.Add(btn);
        }
    }

    public virtual DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Red;
    }
}
