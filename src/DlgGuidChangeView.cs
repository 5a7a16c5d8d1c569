using UnityEngine;

/// <summary>
/// Newbie guide to the view button: points at the HUD's view button and shows until the view is
/// changed (the button tapped through the guide).
/// </summary>
public class DlgGuidChangeView : DlgPanel
{
    public DlgButton ViewBtn;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (ViewBtn != null)
        {
            ViewBtn.SetOnClickCallback(OnViewClick);
        }
    }

    void OnViewClick()
    {
        DlgMain main = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (main != null && main._changeViewBtn != null)
        {
            main._changeViewBtn.SendMessage("OnClick");
        }
        Close();
    }
}
