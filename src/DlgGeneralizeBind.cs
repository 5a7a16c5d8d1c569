using System.Text;
using UnityEngine;

/// <summary>
/// Binding the spread code of the friend who invited the host (UEGSC2SBindSpreadCode, the code's
/// bytes); the host's own code can't be bound.
/// </summary>
public class DlgGeneralizeBind : DlgPanel
{
    public UIInput CodeInput;
    public DlgButton BindBtn;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (BindBtn != null)
        {
            BindBtn.SetOnClickCallback(OnBindClick);
        }
    }

    void OnBindClick()
    {
        string code = CodeInput != null ? CodeInput.value.Trim().ToUpper() : string.Empty;
        if (code.Length == 0)
        {
            return;
        }
        if (code == DlgGeneralize.GetHostSpreadCode())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("GENERALIZE_BIND_SELF"), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEGSC2SBindSpreadCode cmd = new UEGSC2SBindSpreadCode();
        cmd.num = Encoding.ASCII.GetBytes(code);
        cmd.size = (uint)cmd.num.Length;
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            session.SendGameData(cmd);
        }
    }
}
