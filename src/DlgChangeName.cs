/*
 * Reads a new name from the input and trims it. An empty name is rejected with an error, and a
 * name that fails the bad-word check is also refused. Otherwise it sends a PlayerRename with the
 * host's role ID and the name wrapped as UNICODE octets, then closes.
 */
using UnityEngine;
using GNET;
using GNET.Common;

/// <summary>
/// Renaming the host: the new name, checked for blanks and bad words, is sent (PlayerRename).
/// </summary>
public class DlgChangeName : DlgPanel
{
    public UIInput NameInput;
    public DlgButton SureBtn;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (SureBtn != null)
        {
            SureBtn.SetOnClickCallback(OnSureClick);
        }
    }

    void OnSureClick()
    {
        string name = NameInput != null ? NameInput.value.Trim() : string.Empty;
        // A name made only of spaces trims to empty and is refused here.
        if (name.Length == 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("INVALID_NAME_BLANK"), DlgTipMan.MessageType.ERROR);
            return;
        }
        if (!UEGlobal.CheckNameBadWords(name))
        {
            // A failed check returns here and leaves the dialog open.
            return;
        }
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            PlayerRename p = new PlayerRename();
            p.roleid = UEGlobal.GetHostPlayerID();
            p.newname = Octets.wrap(name, "UNICODE");
            session.SendNetData(p);
        }
        // Closes right after sending, without waiting for an answer; with no session it closes
        // without sending anything.
        Close();
    }
}
