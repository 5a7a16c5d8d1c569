using System.Text;
using UnityEngine;

/// <summary>
/// The host's spread code (its role id in hexadecimal) to give to friends, with the rewards an
/// invited friend brings as they reach each VIP level (UESpreadDef's award masks); the code can be
/// copied.
/// </summary>
public class DlgGeneralize : DlgPanel
{
    public UILabel CodeLabel;
    public UILabel AwardLabel;
    public DlgButton CopyBtn;

    public static string GetHostSpreadCode()
    {
        return UEGlobal.GetHostPlayerID().ToString("X");
    }

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (CopyBtn != null)
        {
            CopyBtn.SetOnClickCallback(OnCopyClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        if (CodeLabel != null)
        {
            CodeLabel.text = GetHostSpreadCode();
        }
        if (AwardLabel != null)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < UESpreadDef.SPREAD_AWARD_MASK_ARRAY.Length; i++)
            {
                sb.Append(string.Format(UEGlobal.GetString("GENERALIZE_VIP_AWARD"), i + 1)).Append('\n');
            }
            AwardLabel.text = sb.ToString();
        }
    }

    void OnCopyClick()
    {
        GUIUtility.systemCopyBuffer = GetHostSpreadCode();
        UEGlobal.ShowNotify(UEGlobal.GetString("COPY_SUCCESS"), DlgTipMan.MessageType.SUCCES);
    }
}
