/// <summary>
/// The strengthen page of the equipment screens: the reinforce page, and the gem inlay page one
/// button away.
/// </summary>
public class DlgEquipStrengthen : DlgPanel
{
    public DlgButton _reinforceBtn;
    public DlgButton _gemBtn;

    /// <summary>
    /// The open sub-page; each switch closes it before opening the other, so at most one is open.
    /// </summary>
    private DlgPanel mChild;

    public override void OnInit()
    {
        base.OnInit();
        if (_reinforceBtn != null)
            _reinforceBtn.SetOnClickCallback(ShowReinforce);
        if (_gemBtn != null)
            _gemBtn.SetOnClickCallback(ShowGem);
    }

    public override void OnShow()
    {
        base.OnShow();
        // Every show starts on the reinforce page, whichever page was open last.
        ShowReinforce();
    }

    private void ShowReinforce()
    {
        if (mChild != null)
            mChild.Close();
        mChild = UEGlobal.GetUIMan().OpenDialog<DlgEquipReinforce>(false);
    }

    private void ShowGem()
    {
        if (mChild != null)
            mChild.Close();
        mChild = UEGlobal.GetUIMan().OpenDialog<DlgGemMain>(false);
    }

    /// <summary>
    /// Sub-pages are opened through the UI manager as separate dialogs, so the open one is closed
    /// here before the base close.
    /// </summary>
    public override void OnClose()
    {
        if (mChild != null)
        {
            mChild.Close();
            mChild = null;
        }
        base.OnClose();
    }
}
