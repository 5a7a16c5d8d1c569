/*
 * Routes matchmaking replies to the platform manager for the dungeon type of each reply's tid.
 * GetPlatformMan reads the dungeon config to find that manager. A tid with no config or no manager
 * makes every handler do nothing. The registration reply also drives the automatic dungeon match.
 * After the manager has handled the result, a refused registration takes that dungeon off the
 * automatic list, and the match then moves on to its next dungeon. All handlers act only in the
 * GAME state.
 */
using GNET;

/// <summary>
/// Handlers for team platform (matchmaking) protocols. Each reply goes to the platform manager of
/// its instance's kind (team dungeon, arena, battle, chaos war, blood arena).
/// </summary>
public class UEPrtclTeamPlatform
{
    private static UETeamPlatformBaseMan GetPlatformMan(uint tid)
    {
        // Null when the tid has no dungeon config; otherwise config.type, cast to
        // UEDungeon.DUNGEON_TYPE, chooses the manager.
        DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig(tid);
        if (config == null)
        {
            return null;
        }
        return UETeamPlatformBaseMan.GetTeamPlatformManByDungeon((UEDungeon.DUNGEON_TYPE)config.type);
    }

    //报名结果
    private static int On_Protocol_PlatformRegister_Re(GNET.Protocol protocol)
    {
        PlatformRegister_Re p = protocol as PlatformRegister_Re;
        UETeamPlatformBaseMan man = GetPlatformMan((uint)p.tid);
        if (man == null)
        {
            // This early return also skips the automatic match step below.
            return 0;
        }
        if (p.retcode != 0)
        {
            // A nonzero retcode goes to ReceiveError, zero to RegisterRe.
            man.ReceiveError(p);
        }
        else
        {
            man.RegisterRe(p);
        }
        // The automatic match goes on with its next dungeon; a refused one leaves it.
        UEDungeon dungeon = UEGlobal.GetDungeon();
        if (dungeon != null)
        {
            if (p.retcode != 0)
            {
                // The refused tid is removed before the next match starts, so it is not picked
                // again straight away.
                dungeon.ReduceAutoMathDungeon((uint)p.tid);
            }
            // AutoMatchDungeon runs after a success as well.
            dungeon.AutoMatchDungeon();
        }
        return 0;
    }

    //取消报名结果
    private static int On_Protocol_PlatformCancel_Re(GNET.Protocol protocol)
    {
        PlatformCancel_Re p = protocol as PlatformCancel_Re;
        UETeamPlatformBaseMan man = GetPlatformMan((uint)p.tid);
        if (man != null)
        {
            man.RegisterCancelRe(p);
        }
        return 0;
    }

    //匹配成功
    private static int On_Protocol_PlatformTeamInvite(GNET.Protocol protocol)
    {
        PlatformTeamInvite p = protocol as PlatformTeamInvite;
        UETeamPlatformBaseMan man = GetPlatformMan((uint)p.tid);
        if (man != null)
        {
            man.MatchOKRe(p);
        }
        return 0;
    }

    //队员准备状态
    private static int On_Protocol_PlatformTeamInviteStatusNotify(GNET.Protocol protocol)
    {
        PlatformTeamInviteStatusNotify p = protocol as PlatformTeamInviteStatusNotify;
        UETeamPlatformBaseMan man = GetPlatformMan((uint)p.tid);
        if (man != null)
        {
            man.MemberStatusRe(p);
        }
        return 0;
    }

    //有队员拒绝
    private static int On_Protocol_PlatformTeamInviteRejectNotify(GNET.Protocol protocol)
    {
        PlatformTeamInviteRejectNotify p = protocol as PlatformTeamInviteRejectNotify;
        UETeamPlatformBaseMan man = GetPlatformMan((uint)p.tid);
        if (man != null)
        {
            man.MemberRejectRe(p);
        }
        return 0;
    }

    // 注册
    public static void RegisterPrtclPlatform(GNET.ProtocolHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        handler.RegisterHandler(PlatformRegister_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_PlatformRegister_Re, PrtclState.GAME));
        handler.RegisterHandler(PlatformCancel_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_PlatformCancel_Re, PrtclState.GAME));
        handler.RegisterHandler(PlatformTeamInvite.PROTOCOL_TYPE, new HandlerStub(On_Protocol_PlatformTeamInvite, PrtclState.GAME));
        handler.RegisterHandler(PlatformTeamInviteStatusNotify.PROTOCOL_TYPE, new HandlerStub(On_Protocol_PlatformTeamInviteStatusNotify, PrtclState.GAME));
        handler.RegisterHandler(PlatformTeamInviteRejectNotify.PROTOCOL_TYPE, new HandlerStub(On_Protocol_PlatformTeamInviteRejectNotify, PrtclState.GAME));
    }
}
