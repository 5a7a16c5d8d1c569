/*
 * Handles team-related game-server commands registered through RegistGSCmdTeam. A player's team
 * state is applied to the matching other player, and a teammate's position is applied to the
 * matching member of the host's team; each handler returns 0.
 */
using UEngine;

public class UEGSCmdTeam
{
	// 玩家加入队伍回复
	public static int On_GSCmd_Player_In_Team(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerInTeam cmd = gsCmd as UEGSS2CPlayerInTeam;

		UEElsePlayer elsePlayer = UEGlobal.GetElsePlayer(cmd.id);
		// Acts only when the state has changed; UpdateHeadTeamFlag runs while TeamState still
		// holds the old value, and the new state is assigned after it.
		if (elsePlayer != null && elsePlayer.TeamState != (UEElsePlayer.ELSEPLAYER_TEAMSTATE)cmd.state)
		{
			elsePlayer.UpdateHeadTeamFlag();
			elsePlayer.TeamState = (UEElsePlayer.ELSEPLAYER_TEAMSTATE)cmd.state;
		}
		return 0;
	}

    //队员位置传送  
    public static int On_GSCmd_Team_Pos(UEGSCmd gsCmd)
    {
        UEGSS2CTeammatePos cmd = gsCmd as UEGSS2CTeammatePos;

        // The member's map and place; its state from the line the team data gives it.
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        // Any missing link (no host, no team, or no such member) yields null, and the command is
        // then ignored.
        GNET.Rpcdata.TeamMember member = host != null && host.Team != null ? host.Team.GetMemberById(cmd.roleid) : null;
        if (member != null)
        {
            host.Team.SetMemberInfo(cmd.roleid, UETeamMan.GetLineState(member.line_id), cmd.world_tid, cmd.pos);
        }
        return 0;
    }


    //队长拾取组队金钱
    public static int On_GSCmd_Team_Member_PickUp(UEGSCmd gsCmd)
    {
        UEGSS2CTeamMemberPickup cmd = gsCmd as UEGSS2CTeamMemberPickup;

        return 0;
    }


    public static void RegistGSCmdTeam(UEGSCmdHandler handler)
	{
		if (handler == null)
		{
			return;
		}
		handler.RegisterCmdHandler((int)UENetDef.GS_CMD.SC_CMD_PLAYER_IN_TEAM, On_GSCmd_Player_In_Team);
        handler.RegisterCmdHandler((int)UENetDef.GS_CMD.S2C_CMD_TEAM_POS, On_GSCmd_Team_Pos);
        handler.RegisterCmdHandler((int)UENetDef.GS_CMD.S2C_CMD_TEAM_MEMBERPICKUP, On_GSCmd_Team_Member_PickUp);        
    }
}
