using UnityEngine;

/// <summary>
/// A newbie hint (UEHelpHintMan's current one): its text, and a tap that ends it when it closes on
/// any gesture.
/// </summary>
public class DlgHelpHint : DlgPanel
{
    public UILabel HintLabel;
    public DlgButton HintBtn;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (HintBtn != null)
        {
            HintBtn.SetOnClickCallback(OnHintClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        UEHelpHintMan man = UEGlobal.GetHelpMan();
        HelpInfo info = man != null ? man.GetCurHelpInfo() : null;
        if (HintLabel != null)
        {
            HintLabel.text = info != null ? info.HintText : string.Empty;
        }
    }

    void OnHintClick()
    {
        UEHelpHintMan man = UEGlobal.GetHelpMan();
        HelpInfo info = man != null ? man.GetCurHelpInfo() : null;
        if (info == null || info.CloseType == HelpInfoDef.CloseType.HINT_CLOSE_UIGESTURE)
        {
            if (man != null)
            {
                man.FinishCurHelp();
            }
            Close();
        }
    }
}
