/*
 * Keeps the random-dungeon sign-up panel in step with the team dungeon manager. Every question of
 * whether the host is signed up goes through GetRandomRegister, which scans the manager's register
 * list for a random-instance entry not in the UnRegister state. OnShow and RefreshRegisterState
 * toggle the register and cancel buttons from that answer. A register click sends a sign-up with
 * id 0 and the random flag; a cancel click cancels by the instance id held in the found entry.
 */
using UnityEngine;

/// <summary>
/// The random dungeon: sign up for a team run of a random dungeon of the host's level (and its
/// gift), or cancel the sign-up.
/// </summary>
public class DlgDungeonRandom : DlgPanel
{
    // The register flag of a random sign-up (UEGSC2S register random_register)
    private const int RANDOM_REGISTER = 1;

    public DlgButton _registerBtn;
    public DlgButton _cancelBtn;
    public UILabel _stateLabel;

    public override void OnInit()
    {
        base.OnInit();
        _registerBtn.SetOnClickCallback(OnRegisterClick);
        _cancelBtn.SetOnClickCallback(OnCancelClick);
    }

    public override void OnShow()
    {
        base.OnShow();
        RefreshRegisterState();
    }

    private static UETeamPlatformBaseMan.RegisterInfo GetRandomRegister()
    {
        UETeamDungeonMan teamMan = UEGlobal.GetTeamDungeonMan();
        // The null check sits in the loop condition, so a missing manager ends the scan at once
        // and the method returns null.
        for (int i = 0; teamMan != null && i < teamMan.RegisterInfoList.Count; i++)
        {
            UETeamPlatformBaseMan.RegisterInfo info = teamMan.RegisterInfoList[i];
            if (info.type == UETeamPlatformBaseMan.ClientPlatformType.RANDOM_INSTANCE
                && info.state != UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister)
            {
                return info;
            }
        }
        return null;
    }

    public void RefreshRegisterState()
    {
        bool registered = GetRandomRegister() != null;
        // Exactly one of the two buttons is shown at a time.
        _registerBtn.Show(!registered);
        _cancelBtn.Show(registered);
        if (_stateLabel != null)
            _stateLabel.text = UEGlobal.GetString(registered ? "DUNGEON_RANDOM_REGISTERED" : "DUNGEON_RANDOM_UNREGISTERED");
    }

    private void OnRegisterClick()
    {
        UETeamDungeonMan teamMan = UEGlobal.GetTeamDungeonMan();
        // No second sign-up is sent while one is already active.
        if (teamMan != null && GetRandomRegister() == null)
        {
            teamMan.DoRegister(0, RANDOM_REGISTER);
        }
    }

    private void OnCancelClick()
    {
        UETeamDungeonMan teamMan = UEGlobal.GetTeamDungeonMan();
        UETeamPlatformBaseMan.RegisterInfo info = GetRandomRegister();
        if (teamMan != null && info != null)
        {
            teamMan.DoRegisterCancel(info.instanceId);
        }
    }
}
