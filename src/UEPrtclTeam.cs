using GNET;
using GNET.Common;

/// <summary>
/// Handler for team protocols: the members' state is shown in the team dialog.
/// </summary>
public class UEPrtclTeam
{
    //队员信息
    private static int On_Protocol_TeamMemberInfoNotify(GNET.Protocol protocol)
    {
        TeamMemberInfoNotify p = protocol as TeamMemberInfoNotify;
        DlgTeamMate dlg = UEGlobal.GetUIMan().GetDialog<DlgTeamMate>();
        if (dlg != null && p.infos != null)
        {
            dlg.RefreshMemberInfo(p.infos);
        }
        return 0;
    }

    // 注册
    public static void RegisterPrtclTeam(GNET.ProtocolHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        handler.RegisterHandler(TeamMemberInfoNotify.PROTOCOL_TYPE, new HandlerStub(On_Protocol_TeamMemberInfoNotify, (int)PrtclState.GAME));
    }
}
