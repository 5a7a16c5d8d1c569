using UnityEngine;

/// <summary>
/// Renaming the league (an officer with the rename right): the new name, checked for blanks and
/// bad words, is sent (UEGSC2SLeagueRename).
/// </summary>
public class DlgLeagueChangeName : DlgPanel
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
        if (!UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_CHANGE_NAME))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_NO_RIGHT"), DlgTipMan.MessageType.ERROR);
            return;
        }
        string name = NameInput != null ? NameInput.value.Trim() : string.Empty;
        if (name.Length == 0 || !UEGlobal.CheckNameBadWords(name))
        {
            return;
        }
        UEGSC2SLeagueRename cmd = new UEGSC2SLeagueRename();
        cmd.name = name;
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            session.SendGameData(cmd);
        }
        Close();
    }
}
