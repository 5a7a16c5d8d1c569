/*
 * Passes league activity replies on to their managers. The activity configuration goes to both the
 * league activity manager and the camp battle manager; the war map list goes only to the first.
 */
using GNET;

/// <summary>
/// Handlers for league activity protocols: the activity configuration (remaining time) and the
/// league war map list.
/// </summary>
public class UEPrtclLeagueActivity
{
    //活动配置: 联盟活动和阵营战都按剩余时间计时
    private static int On_Protocol_GetLeagueActivityCfg_Re(GNET.Protocol protocol)
    {
        GetLeagueActivityCfg_Re p = protocol as GetLeagueActivityCfg_Re;
        // Each manager is null-checked on its own, so a missing one does not stop the other from
        // getting the configuration.
        UELeagueActivityMan activityMan = UEGlobal.GetLeagueActivityMan();
        if (activityMan != null)
        {
            activityMan.OnGetLeagueActivityConfigRe(p);
        }
        UECampBattleMan campMan = UEGlobal.GetCampBattleMan();
        if (campMan != null)
        {
            campMan.OnGetLeagueActivityConfigRe(p);
        }
        return 0;
    }

    //联盟战地图
    private static int On_Protocol_GetLeagueWarMapList_Re(GNET.Protocol protocol)
    {
        GetLeagueWarMapList_Re p = protocol as GetLeagueWarMapList_Re;
        UELeagueActivityMan activityMan = UEGlobal.GetLeagueActivityMan();
        if (activityMan != null)
        {
            activityMan.OnGetLeagueWarMapList_Re(p);
        }
        return 0;
    }

    // 注册
    public static void RegisterLeagueActivity(GNET.ProtocolHandler handler)
    {
        // A null handler registers nothing. Both handlers are registered for the GAME state.
        if (handler == null)
        {
            return;
        }

        handler.RegisterHandler(GetLeagueActivityCfg_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_GetLeagueActivityCfg_Re, PrtclState.GAME));
        handler.RegisterHandler(GetLeagueWarMapList_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_GetLeagueWarMapList_Re, PrtclState.GAME));
    }
}
