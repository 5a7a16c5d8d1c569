using UnityEngine;

/// <summary>
/// The newbie hint cover: darkens the screen around the control a hint (UEHelpHintMan) points
/// at, with the hint's text. Its arrow effect is loaded ahead (ResLoading).
/// </summary>
public class DlgHintCover : DlgPanel
{
    public const string ARROW_EFFECT = "Effect&UI&Prefabs&HintArrow";

    public UILabel HintLabel;
    public GameObject ArrowNode;

    // Loads the hint arrow effect ahead of the first hint.
    public static void ResLoading()
    {
        BelraVex.BelraVexRoot.ResMgr.GetAsset(ARROW_EFFECT, null, BelraVex.LOADPRIORITY.NORMAL, BelraVex.ASSET_STAY_TYPE.USE_LIFE, BelraVex.LOAD_ASYNC.ASYNC);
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
        if (ArrowNode != null)
        {
            ArrowNode.SetActive(info != null && info.HintType == HelpInfoDef.HintType.ARROW);
        }
    }

    // A tap on the cover ends a hint that closes on any gesture.
    protected override void OnClickOuterArea()
    {
        UEHelpHintMan man = UEGlobal.GetHelpMan();
        HelpInfo info = man != null ? man.GetCurHelpInfo() : null;
        if (info != null && info.CloseType == HelpInfoDef.CloseType.HINT_CLOSE_UIGESTURE)
        {
            man.FinishCurHelp();
        }
        Close();
    }
}
