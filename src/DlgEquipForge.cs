/// <summary>
/// The forge page of the equipment screens: compose new equipment, or decompose bag equipment
/// into materials.
/// </summary>
public class DlgEquipForge : DlgPanel
{
    public DlgButton _composeBtn;
    public DlgButton _decomposeBtn;

    /// <summary>
    /// The open sub-page, compose or decompose. Only one is open at a time, because each Show
    /// method closes it before opening the other.
    /// </summary>
    private DlgPanel mChild;

    public override void OnInit()
    {
        base.OnInit();
        if (_composeBtn != null)
            _composeBtn.SetOnClickCallback(ShowCompose);
        if (_decomposeBtn != null)
            _decomposeBtn.SetOnClickCallback(ShowDecompose);
    }

    public override void OnShow()
    {
        base.OnShow();
        // Opens compose on first show; a sub-page already open is kept when the panel is shown
        // again.
        if (mChild == null)
        {
            ShowCompose();
        }
    }

    public void ShowCompose()
    {
        if (mChild != null)
            mChild.Close();
        mChild = UEGlobal.GetUIMan().OpenDialog<DlgEquipCompose>(false);
    }

    public void ShowDecompose()
    {
        if (mChild != null)
            mChild.Close();
        mChild = UEGlobal.GetUIMan().OpenDialog<DlgEquipDecompose>(false);
    }

    /// <summary>
    /// Closes the sub-page before the base close and clears the field, so the next show opens
    /// compose again.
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
