using UnityEngine;

/// <summary>
/// A quick prompt that UEQuickActionMan shows in DlgQuickAction: its kind, the data it acts on,
/// whether it still applies, and what its button does. The kinds without a class of their own
/// (a skin or a flash effect to unlock) open the skin screen.
/// </summary>
public class UEQuickActionBase
{
    public UEQuickActionMan.ActionType type;
    protected UEQuickActionMan mMan;
    protected object mData;
    protected GameObject mContent;

    public UEQuickActionBase(UEQuickActionMan.ActionType actionType, UEQuickActionMan man)
    {
        type = actionType;
        mMan = man;
    }

    public virtual void SetData(object data)
    {
        mData = data;
    }

    // The prompt's own part of the dialog.
    public virtual void SetContent(GameObject obj)
    {
        mContent = obj;
    }

    // Two prompts of one kind with the same id are one prompt.
    public virtual uint GetID()
    {
        return mData is int ? (uint)(int)mData : (mData is uint ? (uint)mData : 0);
    }

    public virtual bool CanShow()
    {
        return UEGlobal.GetHostPlayer() != null;
    }

    public virtual void DoAction()
    {
        switch (type)
        {
            case UEQuickActionMan.ActionType.UNLOCK_SKIN:
            case UEQuickActionMan.ActionType.ACTIVE_FLASH:
                UEGlobal.GetUIMan().OpenDialog<DlgSkinMain>(false);
                break;
        }
    }
}
