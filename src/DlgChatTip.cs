using UnityEngine;

/// <summary>
/// A short chat tip over the HUD (a new private line, a mention ...); the HUD hides it when it
/// changes layout.
/// </summary>
public class DlgChatTip : DlgPanel
{
    public UILabel TipLabel;

    public void SetTip(string tip)
    {
        if (TipLabel != null)
        {
            TipLabel.text = tip;
        }
    }

    public static void HideTip()
    {
        UEGlobal.GetUIMan().HideDialog<DlgChatTip>();
    }
}
